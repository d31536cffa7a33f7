using System;
using UnityEngine;

/// <summary>
/// One back-stack entry: the panel to hide and an optional action that replaces the default hide.
/// </summary>
public class AndroidBackEvent 
{
    //Back后隐藏的page 组之类的基类
    public CanvasGroup group;
    //回调函数
    public Action BackEvent; 

    //构造函数, 传入当前page 组件 和 回调函数
    public AndroidBackEvent(CanvasGroup _group, Action back)
    {
        group = _group;
        BackEvent += back;
    }
}
