using UnityEngine;

/// <summary>
/// Very thin class that specifies it's contents as a drop target for UIDragDropItem items.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Drag and Drop Container")]
public class UIDragDropContainer : MonoBehaviour
{
	/// <summary>
	/// Transform that will become the drop's parent.
	/// </summary>

	public Transform reparentTarget;
}
