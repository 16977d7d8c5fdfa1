using UnityEngine;

public class StoreKitEventListener : MonoBehaviour
{
    private Store refrence;
	// Use this for initialization
	void Start ()
	{
        // Returns null when no Store exists in the scene at Start time.
        refrence = FindObjectOfType(typeof(Store)) as Store;
	}
	
}
