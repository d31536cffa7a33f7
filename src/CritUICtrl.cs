/*
 * Component whose enable and disable hooks do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class CritUICtrl : MonoBehaviour {

    void OnEnable()
    {
        
    }

    void OnDisable()
    {
        
    }
    
}
