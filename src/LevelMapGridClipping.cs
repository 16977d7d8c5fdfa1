/*
 * Scales a level-map grid, its parent panel's clip region and the grandparent's BoxCollider by the
 * inverse of a resolution factor, then repositions the grid. When the collider is present, it is
 * made to match the clip region after scaling.
 */
using UnityEngine;

public class LevelMapGridClipping : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        float resizingMultiplicationFactor;

            // Same factor as LevelGridResizing; the fallback of 0.5 doubles every size.
            if(SpriteSlicing.nguiRoot != null)
                resizingMultiplicationFactor = (float)SpriteSlicing.nguiRoot.maximumHeight / CanvasHeightHandler.ScreenHeight *0.5F;
            else
                resizingMultiplicationFactor = 0.5F;

        UIGrid grid = GetComponent<UIGrid>();

        UIPanel panel = transform.parent.GetComponent<UIPanel>();

        Debug.Log("z :" + panel.baseClipRegion.z / resizingMultiplicationFactor);
        // Clip x is forced to 0, and y, width and height are divided by the factor, so at a factor
        // of 0.5 a 600x800 region becomes 1200x1600.
        panel.baseClipRegion = new Vector4(0f, panel.baseClipRegion.y / resizingMultiplicationFactor, panel.baseClipRegion.z / resizingMultiplicationFactor, panel.baseClipRegion.w / resizingMultiplicationFactor); 

        Debug.Log("panel clipping:" + panel.baseClipRegion);
        
        grid.cellWidth = grid.cellWidth / resizingMultiplicationFactor;
        grid.cellHeight = grid.cellHeight / resizingMultiplicationFactor;

        // Reposition lays the children out again with the new cell spacing.
        grid.Reposition();
		
        if (transform.parent.transform.parent.GetComponent<BoxCollider>())
        {
            transform.parent.transform.parent.GetComponent<BoxCollider>().center = new Vector2(0, panel.baseClipRegion.y);
            transform.parent.transform.parent.GetComponent<BoxCollider>().size = new Vector2(panel.baseClipRegion.z , panel.baseClipRegion.w );
            
        }
     
    }

    // Update is called once per frame
    void Update()
    {

    }
}
