using UnityEngine;

/// <summary>
/// Sits on the UI root and shares its UIRoot with the grid scripts.
/// </summary>
public class SpriteSlicing : MonoBehaviour {
	public static UIRoot nguiRoot;

	void Awake () {
		nguiRoot = GetComponent<UIRoot> ();
	}
}
