/*
 * Animates one level-map cloud. Awake starts an endless ping-pong drift to the right, except on
 * the object named "level49", and caches the three child clouds. Pressing the cloud resets the
 * children of the shared "Sprinkle" object and moves the group to the clouds' centroid. Each child
 * then tweens outward for half a second before a coroutine resets it. ResetCloud and
 * RestartAnimation pause and resume the drift tween.
 */
using UnityEngine;
using System.Collections;

public class LevelMapSelectionAnimationHandler : MonoBehaviour
{
    GameObject _cl1;
    GameObject _cl2;
    GameObject _cl3;
    
    Vector3 _orignalPos1;
    Vector3 _orignalPos2;
    Vector3 _orignalPos3;

    Vector3 OriginalScale;
    Vector3 AnimatedScaleTarget;

    public float Amplitude = 0.55f;
    public float Duration = 0.73f;
    public AnimationCurve ShakeCurve;

    [HideInInspector]
    public int MotionOffset = 0;
    [HideInInspector]
    public int TimeOffset = 0;
    [HideInInspector]
    public Vector3 originalPosition;
	
	[HideInInspector]
	public bool IsCurrentCloud;



    public GameObject SprinkleEffect;

    void Awake()
    {

        SprinkleEffect = GameObject.Find("Sprinkle");

        originalPosition = transform.localPosition;

        // Integer ranges exclude the maximum, so the drift is 25 to 49 units and takes 5 to 8
        // seconds each way.
        MotionOffset = UnityEngine.Random.Range(25, 50);
        TimeOffset = UnityEngine.Random.Range(5, 9);

        Vector3 targetVec = transform.localPosition + new Vector3(MotionOffset, 0, 0);
        // The object named level49 gets no TweenPosition, so the null check in ResetCloud leaves
        // it alone.
        if (transform.name != "level49")
        {
            TweenPosition.Begin(gameObject, TimeOffset, targetVec);
            GetComponent<TweenPosition>().style = UITweener.Style.PingPong;
        }
        OriginalScale = transform.localScale;
        AnimatedScaleTarget = OriginalScale * 0.7f;
		
		if(IsCurrentCloud)
		{
			SendMessageUpwards("StartMyBalloonAnimation",SendMessageOptions.DontRequireReceiver);
		}
		
		_cl1 = transform.FindChild ("Cloud1").gameObject;
		_cl2 = transform.FindChild ("Cloud2").gameObject;
		_cl3 = transform.FindChild ("Cloud3").gameObject;
    }

    public Vector3 GetTargetVector(GameObject go, int _motionOffset)
    {
        return go.transform.localPosition + new Vector3(_motionOffset, 0, 0);
    }

    void OnPress(bool isPressed)
    {
        if (isPressed == true)
        {
            PlayOpeningAnimation();
            
            
        }
        else
            PlayClosingAnimation();
    }

    public void ResetCloud()
    {
        if (GetComponent<TweenPosition>())
        {
            GetComponent<TweenPosition>().enabled = false;
        }
    }

    public void RestartAnimation()
    {
        GetComponent<TweenPosition>().enabled = true;
        GetComponent<TweenPosition>().value = transform.localPosition;

    }

    void PlayOpeningAnimation()
    {

        PlaySprinkleEffect();
    }

    void PlayClosingAnimation()
    {
        
    }

    void PlaySprinkleEffect()
    {
        for(int i = 0 ; i < SprinkleEffect.transform.childCount ; i++)
        {
            SprinkleEffect.transform.GetChild(i).localPosition =Vector3.zero;
        }

        // The average of the three child local positions is turned into world space, then
        // expressed in this cloud's parent space and used as the Sprinkle object's local position.
        Vector3 Centroid = transform.TransformPoint((_cl1.transform.localPosition + _cl2.transform.localPosition + _cl3.transform.localPosition) / 3);
        SprinkleEffect.transform.localPosition = transform.parent.InverseTransformPoint(Centroid);


        for(int i = 0 ; i < SprinkleEffect.transform.childCount ; i++)
        {
            // Each particle's target is 400 units opposite its own up axis, so particles with
            // different rotations spread in different directions.
            Vector3 spriteMove = -400 * SprinkleEffect.transform.GetChild(i).up;
            TweenPosition.Begin(SprinkleEffect.transform.GetChild(i).gameObject, 0.5F, spriteMove);
        }

        StartCoroutine (ResetPatricles());

    }
    IEnumerator ResetPatricles()
    {
        // The wait matches the 0.5-second particle tweens, so the reset happens after they finish.
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < SprinkleEffect.transform.childCount; i++)
        {
            SprinkleEffect.transform.GetChild (i).position = Vector3.zero ;
        }        
    }
    
}
