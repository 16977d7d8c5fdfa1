using UnityEngine;

/// <summary>
/// Marks a board cell (and the candy prefab) so FindObjectsOfType(typeof(Row)) finds them.
/// </summary>
public class Row : MonoBehaviour {
}
