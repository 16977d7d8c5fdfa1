/*
 * Awake shrinks the object by a factor of 1.2 on screens 1024 pixels tall or shorter, and sizes
 * any BoxCollider to the child sprite enlarged by 1.2.
 */
using UnityEngine;

public class UIScale : MonoBehaviour {

	
	UIButtonScale buttonScale;

	void Awake () 
	{

		if(CanvasHeightHandler.ScreenHeight<=1024)
		transform.localScale=new Vector3(transform.localScale.x/1.2f,transform.localScale.y/1.2f,transform.localScale.z/1.2f);

		if(GetComponent<BoxCollider>())
		{	UISprite sprite=GetComponentInChildren<UISprite>();

			GetComponent<BoxCollider>().size=new Vector3(sprite.width,sprite.height,0f);
			// A 100x50 sprite gives a 120x60 touch area with zero depth.
			GetComponent<BoxCollider>().size=new Vector3(sprite.width*1.2f,sprite.height*1.2f,0f);
		}

	}


	// Update is called once per frame
	void Update () {

	}
}
