using UnityEngine;

/// <summary>
/// The game's logger over Debug: prints only while GameData.IS_DEBUGGING_BUILD is set.
/// </summary>
public class SendLog {

	public static void Log (string message, Object context = null) {
		if (GameData.IS_DEBUGGING_BUILD)
			Debug.Log (message, context);
	}

	public static void LogWarning (string message, Object context = null) {
		if (GameData.IS_DEBUGGING_BUILD)
			Debug.LogWarning (message, context);
	}

	public static void LogError (string message, Object context = null) {
		if (GameData.IS_DEBUGGING_BUILD)
			Debug.LogError (message, context);
	}
}
