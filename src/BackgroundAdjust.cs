/*
 * Stretches this object's renderer to cover the UI camera's view at the texture's aspect ratio.
 * Start turns three viewport corners into world points and parents marker objects at them under
 * "UI", so their local positions give the view's width and height in UI space. The object is
 * scaled to that size, has its width corrected to the texture ratio, then is placed so its left
 * edge meets the top-left corner.
 */
using UnityEngine;

public class BackgroundAdjust : MonoBehaviour {

    public GameObject topLeftAnchor;
    UICamera GameCamera;

	// Use this for initialization
	void Start () {
	
        // Needs objects named "UICamera" and "UI" in the scene; if either is missing, Start
        // throws.
        GameCamera = GameObject.Find("UICamera").GetComponent<UICamera>();

        Vector3 TopLeft = GameCamera.camera.ViewportToWorldPoint(new Vector3(0, 1, 0));
        Vector3 BottomLeft = GameCamera.camera.ViewportToWorldPoint(new Vector3(0, 0, 0));
        Vector3 TopRight = GameCamera.camera.ViewportToWorldPoint(new Vector3(1, 1, 0));

        GameObject BL = new GameObject("BottomLeft");
        GameObject TL = new GameObject("TopLeft");
        GameObject TR = new GameObject("TopRight");

        BL.transform.position = BottomLeft;
        TL.transform.position = TopLeft;
        TR.transform.position = TopRight;

        GameObject ui = GameObject.Find("UI");

        // Parenting the markers under UI is what lets their localPosition values be compared in UI
        // units below.
        BL.transform.parent = ui.transform;
        TL.transform.parent = ui.transform;
        TR.transform.parent = ui.transform;

        float height = Mathf.Abs(TL.transform.localPosition.y - BL.transform.localPosition.y);
        float width = Mathf.Abs(TL.transform.localPosition.x - TR.transform.localPosition.x);

        // Width is set here but replaced in MAKE_ASPECT_RATIO_PERFECT, which keeps only the
        // height.
        transform.localScale = new Vector3(width, height,transform.localScale.z);

        MAKE_ASPECT_RATIO_PERFECT();

        // Offsetting by half the scale moves the centre right and down from the top-left marker.
        // For example, a 1280-wide and 640-high scale puts the centre 640 right and 320 down.
        transform.localPosition = TL.transform.localPosition + new Vector3(transform.localScale.x / 2, (-height / 2), 960);
	}

    /// <summary>
    /// Sets the width to height times the texture's width/height ratio. For example, a 1024x512
    /// texture and a height of 640 give a width of 1280. The main texture must be a Texture2D.
    /// </summary>
    public void MAKE_ASPECT_RATIO_PERFECT()
    {
        Texture2D mTexture = (renderer.material.mainTexture as Texture2D);
        float textureWidth = mTexture.width;
        float textureHeight = mTexture.height;
        float ratio = textureWidth / textureHeight;
        transform.localScale = new Vector3(transform.localScale.y * ratio, transform.localScale.y, transform.localScale.z);
    }
}
