/*
 * On screens taller than 1280 pixels, swaps the child Background and Sprite to larger sprites and
 * sizes the foreground from the background, 4 pixels taller.
 */
using UnityEngine;


public class ChangeSpriteName : MonoBehaviour
{
	private int height ;
	private int width ;
	
    void Awake()
    {
		UISprite nameBackground = transform.FindChild("Background").GetComponent<UISprite>();
		UISprite nameForeground = transform.FindChild("Sprite").GetComponent<UISprite>();
		if(CanvasHeightHandler.ScreenHeight > 1280) {
		
			nameBackground.spriteName = "Back2";
			// This must run before the size is read, so that width and height come from the new
			// sprite.
			nameBackground.MakePixelPerfect();
			
			height = nameBackground.height;
			width = nameBackground.width;
		
			nameForeground.spriteName = "Blank2";
			nameForeground.width = width;
			nameForeground.height = height + 4;
		}
    }
}
