/*
 * One toggle per language: Start sets it on only for the current language, and switching it on
 * stores that language as current.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectLanguageItemCtrl : MonoBehaviour {
    public Toggle toggle;
    public Language language;


	// Use this for initialization
	void Start ()
    {
        if (GlobalPersistanceData.GetCurrentLanguage() == language)
        {
            toggle.isOn = true;
        }
        else
        {
            toggle.isOn = false;
        }

        toggle.onValueChanged.AddListener((value) =>
        {
            // Switching off is ignored, so only the toggle turned on updates the stored language.
            if (value)
            {
                GlobalPersistanceData.SetCurrentLanguage(language);
            }
            
        });

    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
