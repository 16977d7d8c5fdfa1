/*
 * Places a leaderboard entry's "Points", "HospitalName", "Number" and "Line" children once at
 * Start. X positions are fixed fractions of the screen width. Y positions are divided by
 * nguiScale, which is the NGUI root's maximum height over the screen height, times 0.5, or 0.5
 * when there is no root.
 */
using UnityEngine;

public class LeaderboardChildResizing : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Example: a maximumHeight of 1280 on a 1280-high screen gives 0.5, so the text rows land
        // at y = 60 / 0.5 = 120.
        float nguiScale = SpriteSlicing.nguiRoot!=null?(float)SpriteSlicing.nguiRoot.maximumHeight/CanvasHeightHandler.ScreenHeight*0.5f:0.5f;
		
		// All four children must exist under these names, or FindChild returns null and Start
		// throws.
		gameObject.transform.FindChild("Points").localPosition = new Vector3(CanvasHeightHandler.ScreenWidth/4.8f, 60/nguiScale, 0);
        gameObject.transform.FindChild("HospitalName").localPosition = new Vector3(-CanvasHeightHandler.ScreenWidth / 4.3f,60/ nguiScale, 0);
        gameObject.transform.FindChild("Number").localPosition = new Vector3(-CanvasHeightHandler.ScreenWidth / 2.8f, 60/nguiScale, 0);
        gameObject.transform.FindChild("Line").localPosition = new Vector3(0, 36/nguiScale , 0);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
