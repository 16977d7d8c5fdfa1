using UnityEngine;

/// <summary>
/// This isn't quite engineered to match NGUI's codebase.
/// Key differences:
/// I dont have a hover tween target because:
/// Our UI isn't sorted enough to know WHAT the hover target is and i wouldn't know
/// what would be important to change on it.
/// </summary>
public class UIButtonScale : MonoBehaviour
{
	public Transform tweenTarget;
	private Vector3 hover = new Vector3(1f,1f,1f);
	private Vector3 pressed = new Vector3(1.2f,1.2f,1.2f);
	private float duration;
	private GameObject movingSprite;
	private Vector3 mScale;
	private Vector3 originalPosition;
	private bool mStarted = false;

	private int childCount;
	
	void Start()
	{
		// Skipped when changeSize already ran, so the baseline scale is captured only once, before
		// any tween can enlarge it.
		if(mStarted == false)
		{
			childCount = transform.childCount;
			changeSize();
		}
	}

	public void changeSize()
	{
		mStarted = true;
		tweenTarget = transform;
		mScale = tweenTarget.localScale;
	}
	void OnEnable() {
		if (mStarted) OnHover(UICamera.IsHighlighted(gameObject));
	}
	
	void OnDisable()
	{
		if (mStarted && tweenTarget != null)
		{
			TweenScale ts = tweenTarget.GetComponent<TweenScale>();
			
			if (ts != null)
			{
				// Snap to the baseline and stop the tween, so a button disabled mid-press does not
				// come back enlarged.
				ts.value = mScale;
				ts.enabled = false;
			}
		}
	}
	
	void OnClick ()
	{
	}

	void OnDragOut(GameObject draggedObject)
	{
		// Shrinks back to the baseline when a drag leaves the button.
		TweenScale.Begin ( tweenTarget.gameObject, duration, mScale ).method = UITweener.Method.EaseInOut;
	}

	void OnPress (bool isPressed)
	{
		if (isPressed) 
		{
			TweenScale.Begin ( tweenTarget.gameObject, duration, pressed ).method = UITweener.Method.EaseInOut;

		} 
		else 
		{
			TweenScale.Begin ( tweenTarget.gameObject, duration, mScale ).method = UITweener.Method.EaseInOut;
		}
	}
	
	void OnHover (bool isOver)
	{
	}
	
	void OnSelect (bool isSelected)
	{
		if (enabled)
		{
			if (!isSelected || UICamera.currentScheme == UICamera.ControlScheme.Controller)
				OnHover(isSelected);
		}
	}
}
