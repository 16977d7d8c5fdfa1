using UnityEngine;

public class MoveCandy : MonoBehaviour
{
    float elapsed ;
    float y;
    float initialY;
    bool movingRight;
    int range;
    float amplitudeY = 10;
    float omegaX = 1.0f;
    float omegaY = 5.0f;



    /// <summary>
    /// Touching an object named Right sends the candy left; any other trigger sends it right.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.name == "Right")
        {
            this.movingRight = false;
        }
        else
        {
            this.movingRight = true;
        }
    }

    // Use this for initialization
    void Start()
    {
        
        // Integer Range excludes the maximum: range is 0 or 1, so the first nudge is left or right.
        range = Random.Range(0, 2);
        Debug.Log("random value: " + range);

        initialY = transform.localPosition.y;

        if (range == 0)
        {
            transform.Translate(Vector3.left * 0.002F);//moving object to left side      
        }
        else
        {
            transform.Translate(Vector3.right * 0.002F);//moving object to right side           
        }

        Debug.Log("initialY = " + initialY);
    }


    // Update is called once per frame
    public void Update()
    {

        elapsed += Time.deltaTime;
        // Absolute cosine keeps y between initialY and initialY + 10; with omegaY 5 a bounce
        // repeats about every 0.63 seconds.
        y = initialY + Mathf.Abs(amplitudeY * Mathf.Cos(omegaY * elapsed));

        transform.localPosition = new Vector3(transform.localPosition.x, y, 0);


        if (!movingRight)
        {
            Debug.Log("left");
            // Moves 0.002 units per frame, so horizontal speed follows frame rate.
            transform.Translate(Vector3.left * 0.002F);
        }
        else
        {
            Debug.Log("right");
            transform.Translate(Vector3.right * 0.002F);
        }
    }
}
