/// <summary>
/// Whether the hospital dropdown list is open.
/// </summary>
public class DropDown {
	public static bool list;
}
