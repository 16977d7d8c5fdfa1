/*
 * Runs two in-game UI effects: a timer sprite that drains over the extra-time period, and a toggle
 * that swings the left and right arrows while a limited-use boost is active. Awake caches the
 * scene objects and the arrows' rest positions, which boostMagicHandAction restores when the swing
 * stops. StartExtraTimerCalculation starts a repeating tick that empties the sprite and then
 * notifies parent objects through DisableExtraTimer.
 */
using UnityEngine;

public class GamePlayUI : MonoBehaviour {

	/// <summary>
	/// Shared by all instances: the number of arrow-boost uses left, where each start of the swing
	/// spends one.
	/// </summary>
	public static int totalCount;
	GameObject arrowleft;
	GameObject arrowright;
	float time = 0.00066667f;
	float timerFill = 1.0f;
	TweenPosition leftArrowTween;
	TweenPosition rightArrowTween;
	bool buttonsTweening;
	Vector3 arrowleftOriginalPos;
	Vector3 arrowrightOriginalPos;
	UISprite timer_sprite;

	// Use this for initialization
	void Awake () {

		// Objects are found by name, so leftArrow, rightArrow and TimeSprite must be in the scene
		// when Awake runs. The rest positions are cached before any tween moves the arrows.
		arrowleft     = GameObject.Find ("leftArrow");
		arrowright    = GameObject.Find ("rightArrow");
		arrowleftOriginalPos = arrowleft.transform.localPosition;
		arrowrightOriginalPos = arrowright.transform.localPosition;
		timer_sprite  = GameObject.Find("TimeSprite").GetComponent<UISprite>();
		SendLog.Log(" start ------:"+buttonsTweening, null);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/**
	 * time decreasing action called and process the time decreasing action 
	 * @method timeDecreasingAction 
	 * 
	 */
	void timeDecreasingAction(){

		// With EXTRA_TIME at 15 and a tick every 0.03 s, each tick drains 0.002, so the fill goes
		// from 1 to 0 in 500 ticks, about 15 seconds. The sprite shows the value from before this
		// tick's drain.
		float timeDrain = 0.03f / GameSettings.EXTRA_TIME;
		timer_sprite.fillAmount = timerFill;
		timerFill = timerFill - timeDrain;

		if (timerFill <= 0) {

			// Stops the ticks and resets the sprite and the fill to full so the next start begins
			// at 1. Parent objects are told through SendMessageUpwards, and no receiver is
			// required.
			CancelInvoke("timeDecreasingAction");
			timer_sprite.fillAmount = 1.0f;
			SendMessageUpwards("DisableExtraTimer",SendMessageOptions.DontRequireReceiver);
			timerFill = 1; 
		}

	}

	// Start Extra Time After Reset
	public void StartExtraTimerCalculation(){
		// The first tick comes after 0.01 s and then one every 0.03 s, matching the drain step
		// above.
		InvokeRepeating ("timeDecreasingAction",0.01f, 0.03f);
	}

	/**
	 * boostmagic hand calculation is happening in this function 
	 * @method boostMagicHandAction 
	 * 
	 */
	public void boostMagicHandAction(){

		// Acts as a toggle: one call starts the arrow swing and spends a use, and the next call
		// stops it. With no uses left and nothing tweening, the call only clears BOOST_EQUIPPED.
		GameData.BOOST_EQUIPPED = false;

		if(!buttonsTweening && totalCount > 0){ 

				leftArrowTween = UITweener.Begin<TweenPosition> (arrowleft, 0.5f);
				leftArrowTween.from = new Vector3 (arrowleft.transform.localPosition.x,arrowleft.transform.localPosition.y, 0);
				// Each arrow swings 15 units outward and back in a ping-pong loop, the left arrow
				// to the left and the right arrow to the right, over 0.5 s.
				leftArrowTween.to = new Vector3 (arrowleft.transform.localPosition.x-15.0f,arrowleft.transform.localPosition.y, 0);
				leftArrowTween.style = UITweener.Style.PingPong;
				leftArrowTween.tweenGroup = 1;

				rightArrowTween = UITweener.Begin<TweenPosition> (arrowright,0.5f);
				rightArrowTween.from = new Vector3 (arrowright.transform.localPosition.x,arrowright.transform.localPosition.y, 0);
				rightArrowTween.to = new Vector3 (arrowright.transform.localPosition.x+15.0f,arrowright.transform.localPosition.y, 0);
				rightArrowTween.style = UITweener.Style.PingPong;
				rightArrowTween.tweenGroup = 1;
				totalCount--;
				buttonsTweening = true;
		}

		else if(buttonsTweening){
			buttonsTweening = false;
			// Snaps the arrows back to the positions cached in Awake, since the tween may stop
			// mid-swing.
			arrowleft.transform.localPosition = arrowleftOriginalPos;
			leftArrowTween.enabled = false;

			arrowright.transform.localPosition = arrowrightOriginalPos;
			rightArrowTween.enabled = false;

		}

	}

}
