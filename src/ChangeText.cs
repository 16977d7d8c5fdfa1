/*
 * Picks textures at wake-up for this title widget and for the scene's Background and foreground
 * objects by screen height. At 1136 pixels or less the title gets a 1x image, and above that a 2x
 * one. GameOverText and AchievementsText share the game-over title, while any other object name
 * gets the main title. The sky and hill pair is used only when the height is exactly 1136; every
 * other height gets the pair named for iPad.
 */
using UnityEngine;

public class ChangeText : MonoBehaviour {
	UITexture selectText;
	UITexture backgroundTexture;
	UITexture foregroundTexture;
	
	//set HDResolutioncutoff for resolution 
	int HDResolutionCutOff = 1136;
	

	// Use this for initialization
	void Awake () {
		selectText = GetComponent<UITexture>();
		backgroundTexture = GameObject.Find("Background").GetComponent<UITexture>();
		foregroundTexture = GameObject.Find("foreground").GetComponent<UITexture>();
		
		// If CanvasHeightHandler's Awake has not run yet, this is 0, which selects the 1x title
		// and the iPad-named backgrounds.
		int ScreenHeight= CanvasHeightHandler.ScreenHeight;
		
		//Load Various textures for GameOver and Achievements Screens
		if(ScreenHeight <= HDResolutionCutOff) {
			if(transform.name == "GameOverText"){
				selectText.mainTexture = Resources.Load<Texture2D>("GameOverTitle/GameoverTitle1x");
			} else if(transform.name == "AchievementsText"){
				selectText.mainTexture = Resources.Load<Texture2D>("GameOverTitle/GameoverTitle1x");
			} else{
				selectText.mainTexture = Resources.Load<Texture2D>("MainText/Title-1x");
			}
		}else {
			
			if(transform.name == "GameOverText"){
				selectText.mainTexture = Resources.Load<Texture2D>("GameOverTitle/GameoverTitle2x");
			} else if(transform.name == "AchievementsText"){
				selectText.mainTexture = Resources.Load<Texture2D>("GameOverTitle/GameoverTitle2x");
			} else{
				selectText.mainTexture = Resources.Load<Texture2D>("MainText/Title-2x");
			}
		
			Debug.Log("Setting texture to SHD");
		}
		
		
		
		
			if(ScreenHeight == HDResolutionCutOff) {
				backgroundTexture.mainTexture = Resources.Load<Texture2D>("CommonTexture/SKYBG");
				foregroundTexture.mainTexture = Resources.Load<Texture2D>("CommonTexture/HillBG");
			} else  {
				backgroundTexture.mainTexture = Resources.Load<Texture2D>("CommonTexture/SkyIpad");
				foregroundTexture.mainTexture = Resources.Load<Texture2D>("CommonTexture/ForegroundIpad");
			}
		
		
		if(ScreenHeight == HDResolutionCutOff) {
				backgroundTexture.mainTexture = Resources.Load<Texture2D>("CommonTexture/SKYBG");
				foregroundTexture.mainTexture = Resources.Load<Texture2D>("CommonTexture/HillBG");
		}
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
