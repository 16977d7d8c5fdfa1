/*
 * Sizes this object's BoxCollider and the one on the object named Collider to this widget, at
 * depth 100. A hit from Collider removes the parent's credits component.
 */
using UnityEngine;

public class CheckCollision : MonoBehaviour {

	int height ;
	int width ;
	int colliderDepth = 100;
	
	// Use this for initialization
	void Start () {
		
		height = GetComponent<UIWidget>().height;
		width = GetComponent<UIWidget>().width;
		
		GetComponent<BoxCollider>().size = new Vector3(width,height,colliderDepth);
		GameObject.Find("Collider").transform.GetComponent<BoxCollider>().size = new Vector3(width,height,colliderDepth);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnCollisionEnter(Collision collision) {
		
		if(collision.transform.name == "Collider"){
			//collided
			Destroy(transform.parent.GetComponent<credits>());
		}
		 
	}
}
