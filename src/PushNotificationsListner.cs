/// <summary>
/// Device token from push registration; no push here, so it stays null and the device id is used.
/// </summary>
public class PushNotificationsListner {
	public static string HEX_TOKEN;
}
