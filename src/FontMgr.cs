/*
 * Singleton holding the fonts that FontFiit assigns for CNTrad, for Thai and for every other
 * language.
 */
using UnityEngine;
using UnityEngine.UI;

public class FontMgr : MonoSingleton<FontMgr>
{
    public Font cnTrade;

    public Font en;

    public Font th;
}
