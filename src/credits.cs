/*
 * Scrolls a credits UIScrollView upward on every frame while Freeze is true, which Start sets.
 * Start also runs startCredits, which adds 0.03 to timer each frame until the timer exceeds 1.
 */
using UnityEngine;
using System.Collections;

public class credits : MonoBehaviour
{
    private UIScrollView scrollView;
    public bool Freeze;
    public GameObject scroll;
    public GameObject parent;
    public GameObject scroll_inst;

    private Vector3 pos;
    private float timer;
    private float previousTimer;

    private bool move = true;

    void Start()
    {
        // Takes the first UIScrollView found in the scene, wherever it sits.
        scrollView = FindObjectOfType(typeof(UIScrollView)) as UIScrollView;
        Freeze = true;
        
            StartCoroutine(startCredits()); 
    }
    void Update()
    {
        if (Freeze)
        {
            if (Application.loadedLevel == 1)
            {
                // Level 1 moves the scroll view's transform directly, 0.004 units per frame; other
                // levels go through MoveRelative.
                scrollView.transform.Translate(Vector3.up * 0.004f);
            }
            else
            {
                scrollView.MoveRelative(new Vector3(0, 1, 0));
            }
        }
    }

    IEnumerator startCredits()
    {
        timer = 0f;
        previousTimer = 0f;
        while (move)
        {
            timer += 0.03f;
            Debug.Log(timer);


            // previousTimer stays 0, so this fires on the 34th frame, when timer reaches about
            // 1.02.
            if (Mathf.Abs(previousTimer - timer) > 1f)
            {
                move = false;
            }
            
           yield return 0;
        }

        yield return 0;
    }
}
