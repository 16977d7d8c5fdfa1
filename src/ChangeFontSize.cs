using UnityEngine;

public class ChangeFontSize : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		UILabel label = GetComponent<UILabel>();
		
		// Matches the font size to the label's height in pixels.
		label.fontSize = label.height;
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
