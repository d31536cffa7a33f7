/*
 * Editor context-menu helpers for a UI object. One resizes its Image so the sprite keeps its
 * aspect ratio and covers the initScal box. The others sample a random position, log a float and
 * its int cast, and log a dictionary sorted by value.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TestCode : MonoBehaviour {

    public GameObject traget;

    public Vector2 initScal= new Vector2(250, 250);

    public RectTransform ui;
    public GameObject canvas;
    public Camera ui_Camera;

    private Dictionary<string, float> dic;
    public float i;

    [ContextMenu("输出图片尺寸")]
    public void LogTexture()
    {
        var sprite = GetComponent<Image>().sprite;
        Bounds boundsa = sprite.bounds;
        float spw, sph;
        // Sprite bounds are in world units; multiplying by 100 turns them into a pixel-like size.
        spw = (sprite.bounds.max.x - sprite.bounds.min.x) * 100;
        sph = (sprite.bounds.max.y - sprite.bounds.min.y) * 100;
        float rate = 0;
        // Takes the larger of the two scale factors so both sides reach at least initScal; e.g. a
        // 500x200 sprite gives max(0.5, 1.25)=1.25, sized 625x250.
        rate = (initScal.x / spw) < (initScal.y / sph) ? (initScal.y / sph) : (initScal.x / spw);
        GetComponent<RectTransform>().sizeDelta = new Vector2(spw * rate, sph * rate);
        Debug.LogFormat("长：{0}，宽：{1}", spw, sph);
    }
    [ContextMenu("测试")]
    public void testCode()
    {
         var pos=   RangomPosition.getRandomPosition(80, 80);
    }
    [ContextMenu("测试2")]
    public void test1()
    {
        Debug.LogError("i / 1 " + (i / 1f));
        // The cast truncates toward zero, e.g. 2.7 logs 2.
        Debug.LogError("int i " + (int)i);
    }
    [ContextMenu("字典")]
    public void test2()
    {
        Dictionary<string, float> sortedDic = dic.OrderBy(p => p.Value).ToDictionary(p => p.Key, o => o.Value);
        foreach (KeyValuePair<string, float> kvp in sortedDic)
        {
            Debug.LogError(kvp.Key + "   " + kvp.Value);
        }
    }
}
