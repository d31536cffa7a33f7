using UnityEngine;

/// <summary>
/// No behaviour yet; the empty Unity callbacks do nothing.
/// </summary>
public class AudioCtrl : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
