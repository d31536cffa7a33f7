/*
 * On start, sets every active MatchWidthOrHeight CanvasScaler to match height on screens wider
 * than 16:9 and to match width otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class FitSCreen : MonoBehaviour {

	void Start () {
        Fit();
	}
	
	void Fit () {
        CanvasScaler[] scalers= GameObject.FindObjectsOfType<CanvasScaler>();
        for (int i = 0; i < scalers.Length; i++)
        {
            if (scalers[i].screenMatchMode !=CanvasScaler.ScreenMatchMode.MatchWidthOrHeight ) {
                continue;
            }
            // 当目标分辨率小于参考分辨率时
            if (System.Math.Round((Screen.width * 1.0f / Screen.height),2) >System.Math.Round( (16 * 1.0f / 9),2))
            {
                scalers[i].matchWidthOrHeight= 1f;
            }
            else {//当目标分辨率大于参考分辨率时
                scalers[i].matchWidthOrHeight = 0f;
            }
        }
    }
}
