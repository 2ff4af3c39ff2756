/*
 * Fills a Text and/or a TextMesh on the same object with the localized string for languageKey
 * whenever the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using EnumDefine;

public class LanguageInitUtils : MonoBehaviour {
    public string languageKey;
    public bool staticLanguageType = false;
    public ENUM_Lanaguage languageType = ENUM_Lanaguage.ENUM_Lanaguage_CH;

    void OnEnable() {
        // Nothing happens while the language library is still null; ResetLanguage has to be called
        // later to fill the text.
        if(StaticDataManager.languageLib != null) {
            ResetLanguage();
        }
    }

    public void ResetLanguage() {
        if (GetComponent<Text>()) {
            // With staticLanguageType set, languageType is passed explicitly instead of using the
            // one-argument lookup.
            if (!staticLanguageType) {
                GetComponent<Text>().text = StaticDataManager.languageLib.GetLanaguage(languageKey);
            } else {
                GetComponent<Text>().text = StaticDataManager.languageLib.GetLanguage(languageKey, languageType);
            }
        }
        if(GetComponent<TextMesh>()) {
            if(!staticLanguageType) {
                GetComponent<TextMesh>().text = StaticDataManager.languageLib.GetLanaguage(languageKey);
            } else {
                GetComponent<TextMesh>().text = StaticDataManager.languageLib.GetLanguage(languageKey, languageType);
            }
        }
    }

}
