/*
 * Component whose OnEnable is empty, so enabling it has no effect.
 */
using UnityEngine;

public class levelUprade : MonoBehaviour {

    void OnEnable () {

    }
}
