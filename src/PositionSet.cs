using UnityEngine;

public class PositionSet : MonoBehaviour
{    
    int HDResolutionCutOff = 1136;

    // Use this for initialization
    void Awake()
    {
        // Cutoff is overwritten before use, so 1280 is the value compared.
        HDResolutionCutOff = 1280;

        // Screens up to 1280 high place this at y 350, taller ones at y 700.
        if (CanvasHeightHandler.ScreenHeight <= HDResolutionCutOff)
        {
            transform.localPosition = new Vector3(0, 350, 0);
        }
        else
        {
            transform.localPosition = new Vector3(0, 700, 0);

        }
        
    }

    /// Start is called just before any of the
    /// Update methods is called the first time.
    void Start()
    {
    }

    /// Update is called once per frame
    void Update()
    {
    }
}
