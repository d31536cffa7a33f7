/*
 * Shows a paced loading counter: after Show, Update advances id one step at a time up to
 * tankCount, rewriting the text, then invokes the static loadingFinishEvent once and stops.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class LoadingTxt : MonoBehaviour {

    public class LoadingFinishEvent : UnityEvent { }

    public static LoadingFinishEvent loadingFinishEvent = new LoadingFinishEvent();

    float timmer;
    private int id;
    Text txt;
    float[] fl = new float[] { 0.2f, 0.4f, 0.6f }; 
    float step;

    int startTime;
    bool isShow;

    int tankCount;

	void Start () {
        id = 0;
        timmer = 0;

        startTime = 0;

        isShow = false;
        txt = GetComponent<Text>();
        txt.text = id.ToString ();

    }
	
	void Update () {
        if (!isShow)
        {
            return;
        }
        timmer = timmer + Time.deltaTime;

        if(timmer>step)
        {
            id++;
            txt.text = MainMenuUICtrl.getContentTxt("298")+" "+  id.ToString() + "/" + tankCount;
            timmer = 0;
            

            // Each step is 0.2, 0.4 or 0.6 times 10 over tankCount seconds, so N steps take 2 to 6
            // seconds in total; with tankCount 10, a 0.4 pick gives a 0.4 s step.
            step = fl[Random.Range( 0,fl.Length)] / tankCount * 10;

           if(id== tankCount)
            {
                isShow = false;
                //加载完成
                loadingFinishEvent.Invoke();
            }
        }

    }

    public void Show()
    {
            isShow = true;
            tankCount = TankInitCtrl.GetTankNum()+1;
            txt.text = id.ToString() + "/" + tankCount;
        step = fl[Random.Range(0, fl.Length)] / tankCount * 10;
    }
}
