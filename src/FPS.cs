using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the average frame rate, refreshed about every f_UpdateInterval seconds.
/// </summary>
public class FPS : MonoBehaviour{

	/// <summary>
	/// FPS UI显示组件
	/// </summary>
	public Text text;

	public float f_UpdateInterval = 0.5f;
	private float f_LastInterval;
	private int i_Frames;
	private float f_Fps;
	// Use this for initialization
	void Start () {
		// Uses real time so that changes to timeScale do not affect the reading.
		f_LastInterval = Time.realtimeSinceStartup;
		i_Frames = 0;
	}
	// Update is called once per frame
	void Update () {
		++i_Frames;
		if (Time.realtimeSinceStartup > f_LastInterval + f_UpdateInterval)
		{
			// Frames divided by elapsed seconds, e.g. 30 frames over 0.5 s gives 60.
			f_Fps = i_Frames / (Time.realtimeSinceStartup - f_LastInterval);
			i_Frames = 0;
			f_LastInterval = Time.realtimeSinceStartup;
		}
	}

    void LateUpdate()
    {
		// text must be assigned in the Inspector; it is written every frame even when the value
		// did not change.
		text.text = f_Fps.ToString();
    }
}
