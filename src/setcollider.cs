/*
 * Sizes this widget's BoxCollider at Start from the widget's width and height, stretching the
 * height by a screen-dependent factor.
 */
using UnityEngine;

public class setcollider : MonoBehaviour {

    float height;
    float width;
	// Use this for initialization
	void Start () {

        var scaleToScreen = (SpriteSlicing.nguiRoot != null) ? (float)SpriteSlicing.nguiRoot.maximumHeight / CanvasHeightHandler.ScreenHeight * .5f : .5f;

        Debug.Log(scaleToScreen);

        height = (gameObject.GetComponent<UIWidget>().height);
        width = (gameObject.GetComponent<UIWidget>().width);
        Debug.Log("dimensions:" + gameObject.GetComponent<UIWidget>().drawingDimensions.x);
        // With a scaleToScreen of 0.5 and a widget height of 10, the collider height is 10 * 20 /
        // 0.5 = 400, while the width stays the same.
        gameObject.GetComponent<BoxCollider>().size = new Vector2(width, ((height*20)/scaleToScreen)); 
        Debug.Log("size:" + gameObject.GetComponent<BoxCollider>().size);
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
