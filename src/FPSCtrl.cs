using UnityEngine;

/// <summary>
/// Sets the frame rate target and exposes the scale between frame-based and second-based values.
/// </summary>
public class FPSCtrl : MonoBehaviour {
    public static int FPS = 30;
    public static bool isFPS = false; // set once Start has applied the frame rate; frame-counting coroutines wait for it

    /// <summary>
    /// -1 is the marker for "not worked out yet".
    /// </summary>
    private static float _lerpValue = -1;

    /// <summary>
    /// Worked once from FPS; at 30 FPS this gives 60 / 30 = 2. Later changes to FPS are not picked
    /// up.
    /// </summary>
    public static float lerpValue
    {
        get
        {
            if (_lerpValue==-1)
            {
                _lerpValue = 60 / (float)FPS;
            }
            return _lerpValue;
        }
    }

    	// Use this for initialization
	void Start () {

        Application.targetFrameRate = FPS;
        isFPS = true;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
