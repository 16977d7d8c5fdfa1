/*
 * Spins a prize wheel and moves a needle as wheel colliders pass this object's trigger. Start sets
 * rotate running on a repeating Invoke. After stop_button, rotate reschedules itself on every call
 * with a longer interval, so the wheel slows, and it marks the wheel stopped once the interval
 * reaches stopInterval. The next trigger entry after that halts rotation, gives a final turn in
 * pingpong and reports the entered collider's name to GameUI as the prize.
 */
using UnityEngine;
using System.Collections;

public class collision : MonoBehaviour
{
    /// <summary>
    /// Start overwrites this with 20, so the idle needle swings between 20 and 60 degrees.
    /// </summary>
    private float start_angle = -20;
    private float end_angle = 60;
    /// <summary>
    /// This is the repeate_rate at which the wheel counts as stopped: 1 at first, then 0.45 once
    /// slowing begins.
    /// </summary>
    private float stopInterval = 1;
    private int i;
    private int stop;
    private GameObject rotate_object;
    private GameObject needle;
    /// <summary>
    /// This is 0 while idling, 2 after stop_button, and 3 once the interval passes 0.02.
    /// </summary>
    private int highspeed;
    public GameUI scriptRefrence;
    /// <summary>
    /// It is static and reset in Start, so each spin begins at 0.0001 seconds between rotate calls.
    /// </summary>
    private static float repeate_rate = 0.0001f;
    private static float needle_rate = 0.1f;
    void Start()
    {
        repeate_rate = 0.0001f;
        needle_rate = 0.1f;
        i = 0;
        stop = 0;
        rotate_object = GameObject.Find("WheelElement");
        start_angle = 20f;
        end_angle = 60f;
        highspeed = 0;
        InvokeRepeating("rotate", 0f, repeate_rate);
        needle = transform.FindChild("Needle").gameObject;
        scriptRefrence = GameObject.Find("UI").GetComponent<GameUI>();
        AudioHandler.Instance.PlayAudioExplicitly(AudioHandler.Instance.WheelAudio, ref repeate_rate, stopInterval);
    }
    void OnTriggerEnter(Collider collision)
    {
        Debug.Log("on enter" + stop + "   " + highspeed);
        if (stop != 2)
        {
            if (highspeed == 0)
            {
                SendLog.Log("yaha aya ka nai.." + needle_rate, null);
                TweenRotation comp = UITweener.Begin<TweenRotation>(needle, needle_rate);
                comp.from = new Vector3(0, 0, start_angle);
                comp.to = new Vector3(0, 0, end_angle);
            }

            else
            {
                if (highspeed >= 2)
                {
                    TweenRotation comp = UITweener.Begin<TweenRotation>(needle, needle_rate);
                    comp.from = comp.value.eulerAngles;
                    comp.to = new Vector3(0, 0, end_angle);
                }
            }
        }
        // Once stop is 2, the next entry no longer swings the needle: it tweens the needle back to
        // 0 and ends the spin.
        if (stop == 2)
        {
            Debug.Log("canceled");

            TweenRotation comp = UITweener.Begin<TweenRotation>(needle, needle_rate);
            comp.from = comp.value.eulerAngles;
            comp.to = new Vector3(0, 0, 0);
            comp.tweenGroup = 1;
            // Cancelling the repeat ends rotate's turning, and pingpong then adds a last 20-degree
            // turn to the wheel.
            CancelInvoke("rotate");
            StartCoroutine("pingpong");

            Debug.Log("Prie name:" + collision.name);
            gameObject.rigidbody.isKinematic = true;
            // While prizeName holds a name, later entries neither replace it nor call
            // GetWheelPrize again.
            if (scriptRefrence.prizeName == string.Empty)
            {
                scriptRefrence.prizeName = collision.name;
                scriptRefrence.GetWheelPrize();
            }
        }
    }
    IEnumerator pingpong()
    {
        TweenRotation comp = UITweener.Begin<TweenRotation>(GameObject.Find("WheelElement"), 2f);
        comp.from = comp.value.eulerAngles;
        comp.to = (comp.value.eulerAngles) + new Vector3(0, 0, 20);
        // The 4-second wait outlasts the 2-second tween, so the wheel has settled before the
        // needle snaps to zero.
        yield return new WaitForSeconds(4f);
        needle.transform.rotation = Quaternion.Euler(0, 0, 0);
        comp.enabled = false;
    }
    void OnTriggerExit(Collider collision)
    {
        SendLog.Log("oyaaa exit ", null);
        if (stop != 2)
        {
            if (highspeed == 0)
            {
                SendLog.Log("oyaaa exit in if" + needle_rate, null);
                TweenRotation comp = UITweener.Begin<TweenRotation>(needle, needle_rate);
                comp.from = new Vector3(0, 0, end_angle);
                comp.to = new Vector3(0, 0, start_angle);
            }

            else
            {
                if (highspeed >= 2)
                {
                    SendLog.Log("oyaaa exit in else" + needle_rate, null);
                    TweenRotation comp = UITweener.Begin<TweenRotation>(needle, needle_rate);
                    comp.from = comp.value.eulerAngles;
                    comp.to = new Vector3(0, 0, start_angle);
                }
            }
        }
    }
    void rotate()
    {
        if (highspeed == 2)
        {
            rotate_object.transform.Rotate(new Vector3(0, 0, -1), 100 * Time.deltaTime);
        }
        else
        {
            rotate_object.transform.Rotate(new Vector3(0, 0, -1), 100 * Time.deltaTime);
        }
        SendLog.Log("invoke still on" + repeate_rate, null);
        // The rate grows by 0.0009 from 0.0001, so this triggers at the 23rd slowed call, when the
        // rate is 0.0208. stopInterval then drops to 0.45.
        if (repeate_rate > .02f && highspeed == 2)
        {
            SendLog.Log("oya speed slowho ja", null);
            start_angle = 0f;
            end_angle = 60f;
            highspeed = 3;
            stopInterval = 0.45f;
            SendLog.Log("oya speed slowho ja" + stopInterval, null);
        }
        // Only reachable if stopInterval were above 1; with stopInterval at 1 or 0.45, stop is set
        // first.
        if (repeate_rate > 1)
        {
            needle_rate = 0.4f;
            start_angle = -10;
            Debug.Log("2");
        }
        // When stopInterval is 0.45, this takes about 500 slowed calls, until repeate_rate reaches
        // 0.4501.
        if (repeate_rate >= stopInterval)
        {
            stop = 2;
            start_angle = 0f;
            end_angle = 60f;

            SendLog.Log("yeaaahhh over", null);
            scriptRefrence.wheelButton.GetComponent<BoxCollider>().enabled = true;
            scriptRefrence.MiraclewheelButton.GetComponent<BoxCollider>().enabled = true;
            start_angle = 0f;
            end_angle = 60f;
            Debug.Log("3");

        }
        // Each call cancels the repeat and schedules the next call after repeate_rate/20. The gap
        // between calls therefore widens as the rate climbs, which slows the wheel.
        if (highspeed >= 2)
        {
            CancelInvoke("rotate");
            repeate_rate += .0009f;
            InvokeRepeating("rotate", repeate_rate / 20f, repeate_rate);
            Debug.Log("4");
        }

    }
    /// <summary>
    /// Starts the slowdown, hides the other wheel button and saves the wheel time before the audio
    /// winds down.
    /// </summary>
    public void stop_button()
    {
        highspeed = 2;
        FlurryAgent.Instance.logEvent("Wheel_Start");
        scriptRefrence.MiraclewheelButton.SetActive(false);
        GameData.Instance.UpdateWheelTime();
        GameData.Instance.SaveData();
        StartCoroutine(StopAudio(GameObject.Find("_AUD").GetComponent<AudioSource>()));
        
    }
    IEnumerator StopAudio(AudioSource wheelAudio)
    {
        // Pitch falls toward zero as the interval nears stopInterval, so the sound winds down with
        // the wheel before its object is destroyed.
        while (stopInterval - repeate_rate > 0f)
        {
            // The pitch is about 0.98 at a rate of 0.0199. When stopInterval switches to 0.45 at a
            // rate of 0.0208, the pitch drops to 0.4292.
            wheelAudio.pitch = stopInterval - repeate_rate;

            yield return null;
        }
        Destroy(wheelAudio.gameObject);
    }
}
