/*
 * Opens and closes a level popup with scale tweens. On Play it slides the popup to FinalPos,
 * destroys the popup's parent after 0.7 seconds and tells the "Scroll" child to animate out.
 */
using UnityEngine;

public class LevelScript : MonoBehaviour
{

    public Transform popUp;
    public AnimationCurve OpeningCurve;
    public AnimationCurve ClosingCurve;
    public AnimationCurve PlayCurve;
    public Vector3 InitPos;
    public Vector3 FinalPos;

    GameObject Levelpanel;
    void Awake()
    {
        Levelpanel = transform.FindChild("Scroll").gameObject;

    }

    // Use this for initialization
    void Start()
    {

    }

    public void LevelClick()
    {
        TweenScale.Begin(popUp.gameObject, 0.2F, new Vector3(1, 1, 1));
        popUp.GetComponent<TweenScale>().AddOnFinished(new EventDelegate(this, "OnTransitionFinished"));
        popUp.GetComponent<TweenScale>().animationCurve = OpeningCurve;

    }
    void Cross()
    {
        TweenScale.Begin(popUp.gameObject, 0.2F, new Vector3(0, 0, 0));
        popUp.GetComponent<TweenScale>().animationCurve = ClosingCurve;

    }
    void Play()
    {
        TweenPosition.Begin(popUp.gameObject, 0.7F, FinalPos);
        popUp.GetComponent<TweenPosition>().animationCurve = PlayCurve;
        // The destroy delay matches the 0.7-second tween, so the slide completes first.
        Destroy(popUp.parent.gameObject, 0.7F);

        // StartLevel sends AnimateOut to the Scroll child 0.1 seconds later, and the message does
        // not require a receiver.
        Invoke("StartLevel", 0.1f);

    }

    void StartLevel()
    {
        Levelpanel.SendMessage("AnimateOut", SendMessageOptions.DontRequireReceiver);
    }

    void OnTransitionFinished()
    {

    }
}
