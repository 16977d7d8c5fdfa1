using UnityEngine;

public class main : MonoBehaviour {
    string FLURRY_API = "YOUR_FLURRY_API_KEY";
	// Use this for initialization
	void Start () {
        FlurryAgent.Instance.onStartSession(FLURRY_API);
	}
	
	// Update is called once per frame
	void Update () {
        // At 60 frames per second this logs the event about every five seconds.
        if (Time.frameCount % 300 == 0)
        {
            FlurryAgent.Instance.logEvent("test update");
        }
	}

    /// <summary>
    /// Ends the analytics session opened in Start when this object is destroyed.
    /// </summary>
    void OnDestroy() {
        FlurryAgent.Instance.onEndSession();
    }
}
