using UnityEngine;

public class FrameRate : MonoBehaviour
{
    public int frameRate;
    // Use this for initialization
    void Start()
    {
        // Set from the inspector when the scene loads; applies to the whole app.
        Application.targetFrameRate = frameRate;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
