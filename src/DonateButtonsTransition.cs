/*
 * Makes four sibling buttons named "1" to "4" act as a group. On each press event, any button
 * whose Background sits below zero is put back at this button's stored rest position with a white
 * label. This button's Background then jumps, with a zero-length tween, to the negated rest
 * position, and its label turns yellow. All four buttons are assumed to share one rest position.
 */
using UnityEngine;


public class DonateButtonsTransition : MonoBehaviour {
    GameObject movingSprite;
    GameObject[] backgrounds = new GameObject[4];
    Vector3 originalPosition;
    
	// Use this for initialization
	void Start () {
        movingSprite = transform.FindChild("Background").gameObject;
        originalPosition = movingSprite.transform.localPosition;
        for (int i = 0; i < backgrounds.Length; i++)
        {
            backgrounds[i] = transform.parent.transform.Find((i + 1).ToString()).transform.FindChild("Background").gameObject;
        }
	}

    void OnPress(bool isPressed)
    {
        for (int i = 0; i < backgrounds.Length; i++)
        {
            if (backgrounds[i].transform.localPosition.y < 0)
            {
                Transform background = backgrounds[i].transform;
                background.localPosition = originalPosition;
                background.FindChild("Label").GetComponent<UILabel>().color = Color.white;
            }
        }
        TweenPosition.Begin(movingSprite, 0, -originalPosition).method = UITweener.Method.Linear;
        movingSprite.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(1f, 0.866f, 0f);
    }
}
