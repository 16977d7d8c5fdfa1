/*
 * Removes any Rigidbody when enabled, and again on any frame one is present.
 */
using UnityEngine;

public class DestroyRigidBody : MonoBehaviour {

	void OnEnable () {
        Destroy(GetComponent<Rigidbody>());	
    }

    void Update() {
        if (GetComponent<Rigidbody>())
        {
            Destroy(GetComponent<Rigidbody>());	
        }
    }
}
