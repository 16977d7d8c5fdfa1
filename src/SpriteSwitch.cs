/*
 * When the object wakes, its children, grandchildren and great-grandchildren are scanned: each
 * UISprite found is switched to CanvasHeightHandler.ReferenceAtlas and resized to its pixel size,
 * and each UITexture is resized to its texture's pixel size. The object's own components, and
 * anything deeper than three levels, are left alone.
 */
using UnityEngine;

public class SpriteSwitch : MonoBehaviour
{
    void Awake()
    {
        foreach (Transform child in transform)
        {
            if (child.GetComponent<UISprite>() != null)
            {
                UISprite spr = child.GetComponent<UISprite>();
                // The atlas is swapped before MakePixelPerfect so the new size comes from the
                // sprite in the reference atlas.
                spr.atlas = CanvasHeightHandler.ReferenceAtlas;
                spr.MakePixelPerfect();
            }

            if (child.GetComponent<UITexture>() != null)
            {
                child.GetComponent<UITexture>().MakePixelPerfect();
            }

            foreach (Transform childsChild in child)
            {
                if (childsChild.GetComponent<UISprite>() != null)
                {
                    UISprite spr = childsChild.GetComponent<UISprite>();
                    spr.atlas = CanvasHeightHandler.ReferenceAtlas;
                    spr.MakePixelPerfect();
                }

                if (childsChild.GetComponent<UITexture>() != null)
                {
                    childsChild.GetComponent<UITexture>().MakePixelPerfect();
                }

                // This is the deepest level visited, so the children of these transforms are not
                // scanned.
                foreach (Transform childsChildsChild in childsChild)
                {
                    if (childsChildsChild.GetComponent<UISprite>() != null)
                    {
                        UISprite spr = childsChildsChild.GetComponent<UISprite>();
                        spr.atlas = CanvasHeightHandler.ReferenceAtlas;
                        spr.MakePixelPerfect();
                    }

                    if (childsChildsChild.GetComponent<UITexture>() != null)
                    {
                        childsChildsChild.GetComponent<UITexture>().MakePixelPerfect();
                    }
                }
            }

            if (child.GetComponent<UITexture>() != null)
            {
                child.GetComponent<UITexture>().MakePixelPerfect();
            }
        }
    }

	void Start () 
    {
	
	}
	
	void Update () 
    {
	
	}
}
