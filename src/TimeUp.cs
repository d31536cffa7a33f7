/*
 * Empty component whose Start does nothing.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TimeUp : MonoBehaviour {



    void Start () {
      

    }


}
