/*
 * Moves a 2D orthographic map camera by touch: one finger drags it, a release with speed leaves a
 * fading glide, and two fingers pinch to change the orthographic size. Each frame, Update first
 * applies any glide through OnPanning and OnPanningLeft, then eases orthographicSize toward
 * orthoTarget, then reads touches. OnPanning lets the camera go up to 100 units past the X limits
 * and 80 past the Y limits. OnPanningLeft then starts a SpringPanel that pulls it back to the
 * nearest edge or corner, and zeroes the glide on each clamped axis. A new touch destroys that
 * SpringPanel and clears the glide.
 */
using UnityEngine;

public class CameraHandler : MonoBehaviour {
	
	//reference to the camera	
	public  Camera mCamera;
	
	//camera Y-min and Y-max pair
	public  float YMin;
	public  float YMax;
	
	/// <summary>
	/// X limits for the camera's local position; OnPanning allows 100 units of overshoot beyond
	/// them.
	/// </summary>
	public  float XMin;
	public  float XMax;
	
	/// <summary>
	/// Pinch zoom clamps orthoTarget to this range while fingers move; lifting a finger narrows it
	/// further to 0.7–1.1.
	/// </summary>
	public  float orthoMin;
	public  float orthoMax;
	
	//	current yCamPos value
	private float yCamPos;
	
	//current and previous position of the mouse
	private Vector2 mCurrPos;
	private Vector2 mPrevPos;
	
	
	/// <summary>
	/// Time the last single finger lifted; the glide's fade ratio is measured from it.
	/// </summary>
	private float TouchLeft;
	
	/// <summary>
	/// Seconds the release glide takes to fade out; with 1.0, half a second after release the
	/// velocity is half its release value.
	/// </summary>
	public float SpringInertia = 1.0f;
	
	//  DELTA distance moved 
	Vector2 panDelta = Vector2.zero;
	Vector2 SpringVelocity = Vector2.zero;	
	
	bool mScrollEnded = true;
	
	//orthographic size between ranges
	private float orthoTarget;
	
	void Start(){
		orthoTarget = mCamera.orthographicSize;
		
		SendLog.LogError("StartCamera");
		
	}
	


	void OnEnable() {
		SendLog.LogError("OnEnableCamera");

		if(GameData.LevelMapOpened) {
			GameObject.Find("Clouds").SendMessage("UpdateCameraPosition", SendMessageOptions.DontRequireReceiver);
		}
		GameData.LevelMapOpened = false;
	}
	
	
	void Update() {
		
		if(SpringVelocity!=Vector2.zero) {
			// Vector2.Lerp clamps the ratio at 1, so once SpringInertia seconds have passed the
			// applied velocity is zero.
			float _ratio = (Time.time - TouchLeft) / SpringInertia;
			
			Vector2 newVelocity = Vector2.Lerp(SpringVelocity, Vector2.zero, _ratio);
			panDelta = newVelocity * Time.deltaTime;
			
			// The velocity follows the finger in screen space, so it is negated to move the camera
			// the opposite way and make the map follow the finger.
			OnPanning(-panDelta);			
			OnPanningLeft(mCamera.transform.localPosition);	
		}
		
		// Eases the size a fraction Time.deltaTime*10 of the remaining gap each frame, so zoom
		// changes stay smooth rather than jumping.
		mCamera.orthographicSize = Mathf.Lerp(mCamera.orthographicSize, orthoTarget, Time.deltaTime*10f);
		
		
		if(Input.touchCount == 1) {
			
			// there only one tap/touch detected 
			Touch touch = Input.GetTouch(0); 
			
			if(touch.phase == TouchPhase.Began) {
				 
				mCurrPos = touch.position;
				mPrevPos = mCurrPos;
				panDelta = Vector2.zero;
				
				StartPos = mCurrPos;
				StartTime = Time.time;
				
				SpringVelocity = Vector2.zero;
				
				// Removes any spring-back in progress so it does not fight the new drag.
				Destroy(mCamera.GetComponent<SpringPanel>());				
			}	
			 
			if(touch.phase == TouchPhase.Moved && touch.phase!=TouchPhase.Stationary) {
				
				//reset positions after zooming, to avoid false swipe
				if(isPinchZooming) {
					// After a pinch the stored position is stale; resetting both makes this
					// frame's delta zero instead of a jump.
					mCurrPos = touch.position;
					mPrevPos = mCurrPos;
					isPinchZooming = false;
				}
				
				mCurrPos = touch.position;
				
				// Compute DISTANCE moved
				panDelta = mCurrPos- mPrevPos;
				
				// Ignores moves of 2 pixels or less and scales by 1024/Screen.height; on a
				// 2048-pixel-tall screen a 10-pixel drag moves the camera 5 units.
				if(panDelta.magnitude > 2) 
					OnPanning(-panDelta*1024f/Screen.height);
				
				mPrevPos = mCurrPos;
				 
			}
			 
			
			if(touch.phase == TouchPhase.Stationary) {
				 
				
					if(isPinchZooming) {
					isPinchZooming = false;
				}
				
				OnPanning(Vector2.zero);
				
			}
			
			if(touch.phase == TouchPhase.Ended) {
				Endpos = mCurrPos;
				
				// Average velocity over the whole touch, in pixels per second; 300 pixels in 0.5 s
				// gives 600.
				SpringVelocity = (Endpos - StartPos)/(Time.time - StartTime);
				TouchLeft = Time.time;
				SendLog.Log("Vel "+SpringVelocity);
		
				OnPanningLeft(mCamera.transform.localPosition);		
			}
		
		} else if(Input.touchCount == 2) {
			
			Touch touch1 = Input.GetTouch(0);
			Touch touch2 = Input.GetTouch(1);		
				
			// A new finger resets both distances so the first pinch frame has a delta of zero.
			if(touch1.phase==TouchPhase.Began || touch2.phase==TouchPhase.Began) {
				isPinchZooming = true;				
				currDis = Vector2.Distance(touch1.position,touch2.position);
				prevDis = currDis;
			}
		
			if(touch1.phase==TouchPhase.Moved || touch1.phase==TouchPhase.Stationary || touch2.phase==TouchPhase.Moved || touch2.phase==TouchPhase.Stationary) {
				
				currDis = Vector2.Distance(touch1.position,touch2.position);
							
				// Spreading the fingers gives a positive delta, which lowers the orthographic size
				// and zooms in.
				float delta =  currDis-  prevDis;
				
				// Small finger jitter of 3 pixels or less leaves the zoom target unchanged.
				if(touch1.deltaPosition.magnitude > 3 || touch2.deltaPosition.magnitude > 3) {	
				orthoTarget = Mathf.Clamp(mCamera.orthographicSize  - delta,orthoMin,orthoMax);	
				}
				prevDis = currDis;
				
				 
			}
			
			if(touch1.phase==TouchPhase.Ended || touch2.phase==TouchPhase.Ended) {				
				if(orthoTarget > 1.1f)
					orthoTarget = 1.1f;
				else if( orthoTarget < 0.7f)
					orthoTarget = 0.7f;
			}
		}
	}
	
	/// <summary>
	/// Sets the zoom target to 1.0; Update then eases the camera toward it.
	/// </summary>
	void OnPinchZoomingOut(){
				
Debug.Log("Forcing mZoomOut out ");
				
				
				orthoTarget = 1.0f ;
	}
	
	void OnPinchZooming(float delta){
	}
	
	bool isPanning = false;
	
	private float StartTime;
	private float EndTime;
	
	private Vector2 StartPos;
	private Vector2 Endpos;
	
	void OnPanningLeft(Vector2 _currPos){
		
		
		
		Vector3 springTarget = Vector3.zero;
		
		// A position of exactly zero is treated as nothing to check.
		if(_currPos == Vector2.zero)
			return;
		// Corners stop both glide components; edges stop only the component that crossed.
		// Comparisons are strict, so a position exactly on a limit matches no case.
		if(_currPos.x > XMax && _currPos.y > YMax) {
			springTarget = new Vector3(XMax,YMax,mCamera.transform.localPosition.z);
			SpringVelocity = Vector2.zero;
		} else if(_currPos.x > XMax &&_currPos.y < YMax &&_currPos.y > YMin) {
			springTarget = new Vector3(XMax,mCamera.transform.localPosition.y,mCamera.transform.localPosition.z);
			SpringVelocity.x = 0;
		}
		else if(_currPos.y > YMax && _currPos.x < XMax && _currPos.x > XMin) {
			springTarget = new Vector3(mCamera.transform.localPosition.x,YMax,mCamera.transform.localPosition.z);
			SpringVelocity.y = 0;
		}
		else if(_currPos.x < XMin && _currPos.y < YMin) {
			springTarget = new Vector3(XMin,YMin,mCamera.transform.localPosition.z);
			SpringVelocity = Vector2.zero;
		}
		else if(_currPos.x < XMin && _currPos.y > YMin && _currPos.y < YMax) {
			springTarget = new Vector3(XMin,mCamera.transform.localPosition.y,mCamera.transform.localPosition.z);
			SpringVelocity.x = 0;
		}
		else if(_currPos.y < YMin && _currPos.x > XMin && _currPos.x < XMax) {
			springTarget = new Vector3(mCamera.transform.localPosition.x,YMin,mCamera.transform.localPosition.z);
			SpringVelocity.y = 0;
		}
		else if(_currPos.y < YMin && _currPos.x > XMax) {
			springTarget = new Vector3(XMax,YMin,mCamera.transform.localPosition.z);
			SpringVelocity = Vector2.zero;
		}
		else if(_currPos.x < XMin && _currPos.y > YMax) {
			springTarget = new Vector3(XMin,YMax,mCamera.transform.localPosition.z);
			SpringVelocity = Vector2.zero;
		}
		if(springTarget!=Vector3.zero)
			SpringPanel.Begin(mCamera.gameObject,springTarget,8f);
		
	}
	
	
	//Main Camera Panning Handler
	void OnPanning(Vector2 _delta){
		
		// Allows overshoot of 100 units in X and 80 in Y so OnPanningLeft can spring the camera
		// back.
		float XcamPos = Mathf.Clamp(mCamera.transform.localPosition.x + _delta.x	,XMin-100,XMax+100);
		float YcamPos = Mathf.Clamp(mCamera.transform.localPosition.y + _delta.y ,YMin-80,YMax+80);
		
		// The lerp factor is Time.deltaTime*40; at 60 fps it is about 0.67, and at frame times of
		// 0.025 s or more Lerp clamps it to 1 and the camera jumps straight to the target.
		mCamera.transform.localPosition = new Vector3(
		Mathf.Lerp(mCamera.transform.localPosition.x,XcamPos,Time.deltaTime*40),
		Mathf.Lerp(mCamera.transform.localPosition.y,YcamPos,Time.deltaTime*40),
		mCamera.transform.localPosition.z);
		
	}
	
	//Pinch to zoom variables
	private float prevDis;
	private float currDis;
	private bool mZoomOut = false;
	
	private bool isPinchZooming = false;
	
	private bool RunOnce;

}
