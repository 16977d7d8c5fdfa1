/*
 * Drifts the balloon back and forth across the map with NGUI position tweens. Start waits a random
 * 0 or 1 second and computes two targets from camera viewport points, converted into the parent's
 * local space. function1 and function2 then schedule each other with Invoke, and each new tween
 * starts from the balloon's current position.
 */
using UnityEngine;

public class LevelMapBallons : MonoBehaviour
{
    GameObject ballon;
    int duration = 120;
    int dividing_factor;
    int time;

    Vector3 vec_topleft;
    Vector3 vec_topright;
    // Use this for initialization
    void Start()
    {
        // Integer Random.Range excludes the maximum, so the first leg starts after 0 or 1 seconds.
        time = UnityEngine.Random.Range(0, 2);
        ballon = this.gameObject;
        SendLog.Log("heeyyyyyy chal ja ab" + time + duration);
        Invoke("function1", time);

        vec_topleft = transform.root.GetComponentInChildren<Camera>().camera.ViewportToWorldPoint(new Vector3(0f, 4f, 0)); // Top Left
        vec_topright = transform.root.GetComponentInChildren<Camera>().camera.ViewportToWorldPoint(new Vector3(1.5f, 4f, 0));

        vec_topleft = transform.parent.transform.InverseTransformPoint(vec_topleft);
        vec_topright = transform.parent.transform.InverseTransformPoint(vec_topright);
    }

    void function1()
    {
        TweenPosition twn = UITweener.Begin<TweenPosition>(ballon, duration);
        twn.from = twn.value;
        SendLog.Log("invoked start" + gameObject.name);
        SendLog.Log("screen width:- " + Screen.width);
        // Range(1, 5) gives 1 to 4, so the target height is the viewport point's y divided by up
        // to 4.
        dividing_factor = UnityEngine.Random.Range(1, 5);
        SendLog.Log("heeyyy " + vec_topleft);
        
        if (vec_topleft.x < 0)
        {
            twn.to = new Vector3(vec_topleft.x - 15, (vec_topleft.y) / dividing_factor, 0);
        }
        else
        {
            twn.to = new Vector3(vec_topleft.x + 15, (vec_topleft.y) / dividing_factor, 0);
        }

        // The next leg starts 120 + 2.4 = 122.4 seconds later, just after this 120-second tween
        // ends.
        Invoke("function2", duration + (duration / 50f));
    }

    void function2()
    {
        TweenPosition twn = UITweener.Begin<TweenPosition>(ballon, duration);
        twn.from = twn.value;
        SendLog.Log("invoked start1");
        SendLog.Log("screen width:- " + -Screen.width);
        dividing_factor = UnityEngine.Random.Range(1, 5);

        if (vec_topright.x < 0)
        {
            twn.to = new Vector3(vec_topright.x - 25, (vec_topright.y) / dividing_factor, 0);
        }
        else
        {
            twn.to = new Vector3(vec_topright.x + 25, (vec_topright.y) / dividing_factor, 0);
        }

        // function1 runs 240 seconds after this leg starts, so the balloon stays still for about
        // 120 seconds after the tween ends.
        Invoke("function1", duration + duration);
    }

}
