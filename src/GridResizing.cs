/*
 * Scales an NGUI scroll grid once at start to match the current screen height. The panel clip
 * region, the grid cell sizes and the grandparent's collider are all scaled by the same factor.
 */
using UnityEngine;

public class GridResizing : MonoBehaviour {

	
	// Use this for initialization
	void Start () {

		// The factor is maximumHeight over screen height, times 0.5, or 0.5 without a root. For
		// example, 1280 over 640 gives 1.0 (no change), and 1280 over 1280 gives 0.5 (sizes
		// double).
		float resizeBy = SpriteSlicing.nguiRoot != null ? (float)SpriteSlicing.nguiRoot.maximumHeight / CanvasHeightHandler.ScreenHeight * 0.5f : 0.5f;

		UIGrid grid = GetComponent<UIGrid> ();

		UIPanel scrollPanel = transform.parent.GetComponent<UIPanel> ();

		Debug.Log("x :" + scrollPanel.baseClipRegion.x);

		// Clip x is forced to 0, y and w are divided, and z is kept.
		scrollPanel.baseClipRegion = new Vector4(0f,scrollPanel.baseClipRegion.y/resizeBy,scrollPanel.baseClipRegion.z,scrollPanel.baseClipRegion.w/resizeBy);
		Debug.Log("panel clipping:"+scrollPanel.baseClipRegion);

		grid.cellWidth = grid.cellWidth / resizeBy;
		grid.cellHeight = grid.cellHeight / resizeBy;

		grid.Reposition ();

		if(transform.parent.transform.parent.GetComponent<BoxCollider>())
		{
			transform.parent.transform.parent.GetComponent<BoxCollider>().center = new Vector2(0f,scrollPanel.baseClipRegion.y);
			transform.parent.transform.parent.GetComponent<BoxCollider>().size = new Vector2(scrollPanel.baseClipRegion.z,scrollPanel.baseClipRegion.w);
		}
	}
	
	// Update is called once per frame
	void Update () {

	}

}
