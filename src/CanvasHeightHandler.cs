using UnityEngine;



/// <summary>
/// Stores the screen size and picks the half- or full-size atlas from it before other scripts read
/// them in Start or Awake.
/// </summary>
public class CanvasHeightHandler : MonoBehaviour{
	
	//Reference Atlas will always hold quality based texs
	public static UIAtlas ReferenceAtlas;
	
	
	private UILabel screenWidthLabel;
	private UILabel screenHeightLabel; 
	
	public static int ScreenHeight;
	public static int ScreenWidth;
	
	int HDResolutionCutOff = 1136;
	
	
	
	void Awake() {
		
		//Handling how the label resolution are to be done in case of SD and HD devices
		ScreenHeight = Screen.height;
		ScreenWidth =  Screen.width;
		
		if(ScreenHeight > 1024 && ScreenHeight < 1280) {
		}
		
		// Heights up to and including 1280 use the 50% atlas.
		HDResolutionCutOff = 1280;
		
		// Configure the Manual Height
		GetComponent<UIRoot>().maximumHeight = 2048;
		if(ScreenHeight <= HDResolutionCutOff) {
			ReferenceAtlas = Resources.Load<UIAtlas>("Atlas/Atlas50p");
		} else {	
			ReferenceAtlas = Resources.Load<UIAtlas>("Atlas/Atlas100p");
		}
		// Sets UIRoot to one UI unit per screen pixel.
		GetComponent<UIRoot>().manualHeight = ScreenHeight;
		
	}
	
	void CanvasController(){
		 
	}
}
