/*
 * Sets the font of every Text under this object, inactive ones included, to the FontMgr font for
 * the current language. It repeats this on each language-change event from GlobalPersistanceData
 * and removes the listener on destroy. Texts tagged noChangeFont keep their font.
 */
using UnityEngine;
using UnityEngine.UI;

public class FontFiit : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

        Font_fit(GlobalPersistanceData.GetCurrentLanguage());
        GlobalPersistanceData.CurrentLanguageChangeEvent.AddListener(Font_fit);
    }

    private void Font_fit(Language language)
    {
        Text[] texts = GetComponentsInChildren<Text>(true);

        foreach (Text t in texts)
        {
            if (t.gameObject.tag == "noChangeFont")
                continue;
            switch (language)
            {

                case Language.CNTrad:

                    t.font = MonoSingleton<FontMgr>.Instance.cnTrade;

                    break;
                case Language.Thai:

                    t.font = MonoSingleton<FontMgr>.Instance.th;

                    break;
                // Any language other than CNTrad and Thai uses the en font.
                default:
                    t.font = MonoSingleton<FontMgr>.Instance.en;
                    break;
            }
        }
    }

    private void OnDestroy()
    {
        GlobalPersistanceData.CurrentLanguageChangeEvent.RemoveListener(Font_fit);
    }
}
