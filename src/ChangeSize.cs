/*
 * Doubles this UISprite's height and width once at start when the screen height recorded by
 * CanvasHeightHandler exceeds 1280 pixels.
 */
using UnityEngine;

public class ChangeSize : MonoBehaviour{
	
	private int Height;
	private int Width;
	
	private UISprite badgeTexture;
	
	// Use this for initialization
	void Start () {
		badgeTexture = transform.GetComponent<UISprite>();
		Height = badgeTexture.height;
		Width = badgeTexture.width;
		
		
		if(CanvasHeightHandler.ScreenHeight > 1280) {
			badgeTexture.height = 2 * Height;
			badgeTexture.width = 2 * Width;
		}
	}
	

}
