using UnityEngine;

/// <summary>
/// This scrip should be on the drag and drop root game object.
/// It's position, relative to other objects, will determine which one is on top when dragging.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Drag and Drop Root")]
public class UIDragDropRoot : MonoBehaviour
{
	/// <summary>
	/// Root of all drag and drop operations.
	/// </summary>
	public static Transform root;

	/// <summary>
	/// Remember the root.
	/// </summary>

	void OnEnable() { root = transform; }

	/// <summary>
	/// Forget the root.
	/// </summary>

	void OnDisable() { if (root == transform) root = null; }
}
