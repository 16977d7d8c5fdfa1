using UnityEngine;

public class LoadingStart : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GameData.Instance.Init();
		Application.LoadLevel(1);
	}
	
	// Update is called once per frame
	void Update () {

        // Turns 2 degrees per frame, so speed follows frame rate: 120 degrees per second at 60
        // fps.
        transform.localEulerAngles = new Vector3(0, 0, transform.localEulerAngles.z - 2);
	}
}
