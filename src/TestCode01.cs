/*
 * On start, makes this object's material nearly transparent by keeping its colour and setting
 * alpha to 0.1. A private routine sorts a sample dictionary by value, highest first, and logs each
 * entry.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Diagnostics;

public class TestCode01 : MonoBehaviour
{

    void Start()
    {
        // Renderer.material gives this renderer its own material instance, so the alpha change
        // stays on this object.
        Color col = GetComponent<Renderer>().material.color;

        GetComponent<Renderer>().material.color = new Color(col.r, col.g, col.b, 0.1f);
    }

    void Update()
    {

    }

    private void SotrDic()
    {
        Dictionary<string, int> dictionary = new Dictionary<string, int>();
        dictionary.Add("a", 50);
        dictionary.Add("b", 13);
        dictionary.Add("c", 4);
        dictionary.Add("d", 22);
        dictionary.Add("e", 18);
        // Sorted descending, entries come out as a:50, d:22, e:18, b:13, c:4.
        Dictionary<string, int> keyValuePairs = dictionary.OrderByDescending(entry => entry.Value).ToDictionary(pair => pair.Key, pair => pair.Value);
        foreach (KeyValuePair<string, int> kvp in keyValuePairs)
        {
            UnityEngine.Debug.LogError(kvp.Key + ":" + kvp.Value);
        }
    }
}
