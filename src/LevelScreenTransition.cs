/*
 * Slides the level screen vertically with an NGUI TweenPosition. AnimateIn and AnimateOut both
 * tween toward FinalPosition and differ only in curve and finish handler. After each transition
 * UpdatePositions swaps the two positions, so the next call heads back to where this one started.
 * The out handler passes control to GameUI or UI Root, depending on which flag is set.
 */
using UnityEngine;

public class LevelScreenTransition : MonoBehaviour
{

    public Vector3 InitialPosition;
    public Vector3 FinalPosition;
    public AnimationCurve InCurve;
    public AnimationCurve OutCurve;
    public float TransitionTime;
    public GameObject uiRoot;
    public bool backButton_Pressed;
    public bool gameWin_Screen;
    public GameUI Refrence;


    bool FirstTime = true;

    void Awake()
    {
        uiRoot = GameObject.Find("UI Root");
        // The screen starts one screen height below center, for example at -1280 when the screen
        // height is 1280.
        InitialPosition = new Vector3(0, -CanvasHeightHandler.ScreenHeight, 0);
        Refrence = GameObject.Find("UI").GetComponent<GameUI>();
        transform.localPosition = InitialPosition;
    }

    public void AnimateIn()
    {
        TweenPosition.Begin(gameObject, TransitionTime, FinalPosition);		
		GetComponent<TweenPosition>().animationCurve = InCurve;
        // Clearing first stops handlers from earlier transitions from firing when this one
        // finishes.
        GetComponent<TweenPosition>().onFinished.Clear();
        GetComponent<TweenPosition>().AddOnFinished(new EventDelegate(this, "OnInTransitionFinished"));

        // The swap is timed to the tween's duration, so the positions flip once the motion is
        // done.
        Invoke("UpdatePositions", TransitionTime);
    }

    public void AnimateOut()
    {
        TweenPosition.Begin(gameObject, TransitionTime, FinalPosition);		
		GetComponent<TweenPosition>().animationCurve = OutCurve;
        GetComponent<TweenPosition>().onFinished.Clear();
        GetComponent<TweenPosition>().AddOnFinished(new EventDelegate(this, "OnOutTransitionFinished"));

        Invoke("UpdatePositions", TransitionTime);
    }

    void OnGUI1()
    {
        if (GUI.Button(new Rect(0, 0, 100, 100), "AnimateIn"))
        {
            AnimateIn();
            Invoke("UpdatePositions", TransitionTime);
        }
    }

    void UpdatePositions()
    {
        SwapVectors(ref InitialPosition, ref FinalPosition);
    }

    void SwapVectors(ref Vector3 Init, ref Vector3 Dest)
    {
        Vector3 tempVector = Init;
        Init = Dest;
        Dest = tempVector;
    }	
	
    void OnInTransitionFinished()
    {
		// The grid anchor stays off while the screen is in view and is switched back on after the
		// out transition.
		transform.FindChild("Scroll View/Grid").GetComponent<UIAnchor>().enabled = false;
        SendLog.Log("In Transition ended");
    }

    void OnOutTransitionFinished()
    {
        // The flags are checked in order: back button, win screen, first transition, and otherwise
        // a refresh; each flag is cleared when it is used.
        if (backButton_Pressed)
        {
            backButton_Pressed = false;
            Refrence.OnEndPressed();
        }
        else if (gameWin_Screen)
        {

            gameWin_Screen = false;
            Refrence.Board.GetComponent<TweenPosition>().ResetToBeginning();
            Refrence.Board.SetActive(true);

            uiRoot.SendMessage("OnRefresh", SendMessageOptions.DontRequireReceiver);

            Destroy(Refrence.gamewinInst);
            
        }
        else if (FirstTime)
        {
            uiRoot.SendMessage("OnCameraTransitionFinished", SendMessageOptions.DontRequireReceiver);
            FirstTime = false;
        }
        else
            uiRoot.SendMessage("OnRefresh", SendMessageOptions.DontRequireReceiver);

		transform.FindChild ("Scroll View/Grid").GetComponent<UIAnchor>().enabled = true;
        SendLog.Log(" Out Transition ended");
    }

}
