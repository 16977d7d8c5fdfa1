using UnityEngine;

public class GamePlayUI : MonoBehaviour {

	public static int totalCount;
	GameObject arrowleft;
	GameObject arrowright;
	float time = 0.00066667f;
	float value = 1.0f;
	TweenPosition comp1;
	TweenPosition comp2;
	bool buttonsTweening;
	Vector3 arrowleftOriginalPos;
	Vector3 arrowrightOriginalPos;
	UISprite timer_sprite;

	// Use this for initialization
	void Awake () {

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

		// Called every 0.03 s, so each tick drains 0.03 of EXTRA_TIME; with 15 s that is 0.002 per
		// tick and 500 ticks to empty.
		float timeDrain = 0.03f / GameSettings.EXTRA_TIME;
		// The sprite is set before subtracting, so the first tick shows a full bar.
		timer_sprite.fillAmount = value;
		value = value - timeDrain;

		// On empty the repeat stops, the bar is refilled for the next run and the parent is told
		// the extra time ended.
		if (value <= 0) {

			CancelInvoke("timeDecreasingAction");
			timer_sprite.fillAmount = 1.0f;
			SendMessageUpwards("DisableExtraTimer",SendMessageOptions.DontRequireReceiver);
			value = 1; 
		}

	}

	// Start Extra Time After Reset
	public void StartExtraTimerCalculation(){
		// Calling this again while running adds a second repeat, doubling the drain rate.
		InvokeRepeating ("timeDecreasingAction",0.01f, 0.03f);
	}

	/**
	 * boostmagic hand calculation is happening in this function 
	 * @method boostMagicHandAction 
	 * 
	 */
	public void boostMagicHandAction(){

		GameData.BOOST_EQUIPPED = false;

		// A new hint needs a remaining hint count; each start uses one, and the next call stops
		// it.
		if(!buttonsTweening && totalCount > 0){ 

				comp1 = UITweener.Begin<TweenPosition> (arrowleft, 0.5f);
				// Offsets of 15 units are taken from the current position, so arrows swing outward
				// from where they are.
				comp1.from = new Vector3 (arrowleft.transform.localPosition.x,arrowleft.transform.localPosition.y, 0);
				comp1.to = new Vector3 (arrowleft.transform.localPosition.x-15.0f,arrowleft.transform.localPosition.y, 0);
				comp1.style = UITweener.Style.PingPong;
				comp1.tweenGroup = 1;

				comp2 = UITweener.Begin<TweenPosition> (arrowright,0.5f);
				comp2.from = new Vector3 (arrowright.transform.localPosition.x,arrowright.transform.localPosition.y, 0);
				comp2.to = new Vector3 (arrowright.transform.localPosition.x+15.0f,arrowright.transform.localPosition.y, 0);
				comp2.style = UITweener.Style.PingPong;
				comp2.tweenGroup = 1;
				totalCount--;
				buttonsTweening = true;
		}

		else if(buttonsTweening){
			buttonsTweening = false;
			arrowleft.transform.localPosition = arrowleftOriginalPos;
			comp1.enabled = false;

			arrowright.transform.localPosition = arrowrightOriginalPos;
			comp2.enabled = false;

		}

	}

}
