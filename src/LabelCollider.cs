/*
 * Sizes this object's BoxCollider from the parent UIWidget, keeping its width and multiplying its
 * height by 30, so a 100x20 widget gives a 100x600 collider.
 */
using UnityEngine;

public class LabelCollider : MonoBehaviour
{
    int Height;
    int Width;
    BoxCollider boxCollider;

    // Use this for initialization
    void Start()
    {
        Height = transform.parent.GetComponent<UIWidget>().height;
        Width = transform.parent.GetComponent<UIWidget>().width;

        boxCollider = transform.GetComponent<BoxCollider>();

        if (CanvasHeightHandler.ScreenHeight > 1280)
        {
            boxCollider.size = new Vector2(Width, Height * 30);
        }
        else
        {
            boxCollider.size = new Vector2(Width, Height * 30);
        }
    }
}
