using UnityEngine;

public class LevelGridResizing : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        float resizingMultiplicationFactor;       

        // Factor is half of the root's maximumHeight over screen height; 1280 / 640 * 0.5 = 1
        // leaves cells unchanged. Without a root the factor is 0.5, as in the other grids.
        if (SpriteSlicing.nguiRoot != null)
            resizingMultiplicationFactor = (float)SpriteSlicing.nguiRoot.maximumHeight / CanvasHeightHandler.ScreenHeight * 0.5F;
        else
            resizingMultiplicationFactor = 0.5F;

       

        UIGrid grid = GetComponent<UIGrid>();

        grid.cellWidth = grid.cellWidth / resizingMultiplicationFactor;
        grid.cellHeight = grid.cellHeight / resizingMultiplicationFactor;

        // Reposition after the cell sizes change so children move to the new spacing.
        grid.Reposition();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
