/*
 * Moves a balloon back and forth across the top of the UI with position tweens. Start schedules
 * the first leg and converts the camera's top corners into the parent's space. From then on,
 * function1 and function2 keep scheduling each other through Invoke, heading left and right in
 * turn, each time to a random fraction of the top edge's height.
 */
using UnityEngine;

public class ballon_moment : MonoBehaviour
{
    private int duration = 40;

    private GameObject ballon;

    private int dividing_factor;

    /// <summary>
    /// This field is static, so every balloon reads the value rolled by Ballon1's Awake. It is 1 to
    /// 3 seconds, because Random.Range with int bounds excludes the upper one.
    /// </summary>
    private static int time;

    private Vector3 vec_topleft;

    private Vector3 vec_topright;

    /// <summary>
    /// Ballon1 rolls the shared delay here, before any balloon's Start, so the others are staggered
    /// behind it whatever order their Start runs in.
    /// </summary>
    void Awake()
    {
        if (gameObject.name == "Ballon1")
            time = Random.Range(1, 4);
    }

    void Start()
    {
        if (gameObject.name == "Ballon1")
        {
            ballon = gameObject;
            Invoke("function1", time);
        }

        else {
            ballon = gameObject;
            SendLog.Log("heeyyyyyy chal ja ab" + time + duration, null);
            // With a time of 2, this balloon's first leg starts at 2 + 40 * 2 = 82 seconds.
            Invoke("function1", time + (duration * 2));
        }
    
      vec_topleft = GameObject.Find("UICamera").camera.ViewportToWorldPoint(new Vector3(0f, 1f, 0f)); 
      vec_topright = GameObject.Find("UICamera").camera.ViewportToWorldPoint(new Vector3(1f, 1f, 0f));
      vec_topleft = this.transform.parent.transform.InverseTransformPoint(vec_topleft);
      vec_topright = this.transform.parent.transform.InverseTransformPoint(vec_topright);
     }

    void function1()
    {
        TweenPosition comp = UITweener.Begin<TweenPosition>(ballon, duration);
        comp.from = comp.value;

        SendLog.Log("invoked start" + gameObject.name, null);
        SendLog.Log("screen width:- " + Screen.width, null);

        // The range is 1 to 4, so a corner y of 400 gives target heights of 400, 200, 133 or 100.
        dividing_factor = Random.Range(1, 5);
        SendLog.Log("heeyyy " + vec_topleft, null);
        if (vec_topleft.x < 0)
        {
            comp.to = new Vector3(vec_topleft.x - 15f, vec_topleft.y / dividing_factor, 0);

        }
        else {
            comp.to = new Vector3(vec_topleft.x + 15f, vec_topleft.y / dividing_factor, 0);
        }
       
        // Waits 40 + 8 = 48 seconds, which is 8 more than the 40-second tween, before heading the
        // other way.
        Invoke("function2", duration + (duration / 5)); 
    }
	
	void function2()
    {
        TweenPosition comp = UITweener.Begin<TweenPosition>(ballon, duration);
        comp.from = comp.value;

        SendLog.Log("invoked start1", null);
        SendLog.Log("screen width:- " + -Screen.width, null);

        dividing_factor = Random.Range(1, 5);
        if (vec_topright.x < 0)
        {
            comp.to = new Vector3(vec_topright.x - 25f, vec_topright.y / dividing_factor, 0);
           
        }
        else
        {
            comp.to = new Vector3(vec_topright.x + 25f, vec_topright.y / dividing_factor, 0);
            
        }
        
        Invoke("function1",duration+duration);
	}
	
	
}
