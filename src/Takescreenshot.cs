/*
 * On F9, saves a screenshot to the first unused numbered file.
 */
using System.IO;
using UnityEngine;


public class Takescreenshot : MonoBehaviour {
 
	private int screenshotCount;
 
	void Update() {
		if (Input.GetKeyDown("f9")){
			string filename;
			
			do{
				screenshotCount++;
				filename = "screenshot" + screenshotCount + ".png";
 
			} while (File.Exists(filename));
			 
			// A supersize factor of 4 renders the image at four times the screen resolution.
			Application.CaptureScreenshot(filename, 4);			
			
		}
	}
}
