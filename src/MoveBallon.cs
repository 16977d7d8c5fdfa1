/*
 * While startMoving is true, moves the balloon each frame toward the object named "level" plus one
 * more than GameData.LEVEL_CLEARED, for example level4 after 3 levels are cleared.
 */
using UnityEngine;

public class MoveBallon : MonoBehaviour
{

    public Transform startMarker;
    public Transform endMarker;
    private float startTime;
    public bool startMoving=false;
    public float speed = 1.0F;
    public float smooth = 5.0F;
    public int i=1; 


    void OnEnable()
    {
        startMarker = transform;
        i = GameData.LEVEL_CLEARED + 1;
        Debug.Log("i :"+i);
        endMarker = GameObject.Find("level" + (i)).transform;       
    }

    void Update()
    {
        if(startMoving)
        transform.position = Vector3.Lerp(startMarker.position, endMarker.position, Time.deltaTime* 1.5F);
    }

   
}
