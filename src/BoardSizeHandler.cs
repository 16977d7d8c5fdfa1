/*
 * Picks one of two Inspector scales for this object from the screen size, each time the object is
 * enabled. On Android, a height of 1184 or 2368 gives iHDScale unless the width is 720. Every
 * other Android screen gets WideScreenScale. On other platforms, heights 1136, 1334 and 1920 get
 * WideScreenScale, and all others get iHDScale.
 */
using UnityEngine;

public class BoardSizeHandler : MonoBehaviour {
    public Vector3 WideScreenScale;
    public Vector3 iHDScale;

    void OnEnable()
    {
        Resize();
    }
    public void Resize()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Screen.height == 1184 || Screen.height == 2368)
            {
                if(Screen.width!=720)
                 transform.localScale = iHDScale;
                else
                    transform.localScale = WideScreenScale;

            }else{
                transform.localScale = WideScreenScale;
            }
        }else
        {
            if (Screen.height == 1136 || Screen.height == 1334 || Screen.height == 1920)
                transform.localScale = WideScreenScale;
            else
               transform.localScale = iHDScale;
        }
    }

}
