/*
 * Counts a Text upward from 0 to 11, advancing one step after each random pause of 0.05, 0.2 or
 * 0.35 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestTj : MonoBehaviour {




    private float timmer;
    private int id;
    private Text txt;
    private float step;
    private int startTime;
    private float[] fl = { 0.05f,0.2f,0.35f };




    private void Start()
    {

        id = 0;
        timmer = 0;
        startTime = 0;
        step = fl[Random.Range(0, fl.Length)];
        txt = GetComponent<Text>();
        txt.text = id.ToString();
    }


    private void Update()
    {
        // The check runs before the increment, so counting stops once 11 has been shown.
        if (id > 10) return;
        timmer += Time.deltaTime;
        if (timmer > step) {
            id++;
            txt.text = id.ToString();
            timmer = 0f;
            step = fl[Random.Range(0, fl.Length)];
        }    
    }


   
}
