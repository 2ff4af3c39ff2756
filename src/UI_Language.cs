/*
 * Applies a language picked by a button. The string is parsed as an ENUM_Lanaguage name, stored,
 * and saved to the file UIUtils reads at startup. Every label is then refreshed and the combat
 * view shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Language : MonoBehaviour {

    public void BTNCallback_ChangeLanguage(string value)
    {
        EnumDefine.ENUM_Lanaguage language = (EnumDefine.ENUM_Lanaguage)System.Enum.Parse(typeof(EnumDefine.ENUM_Lanaguage), value);
        Config.USERLANGUAGE = language;
        DataUtils.SaveStringToPath(language.ToString(), Config.PersistentPath + "/language.bytes");
        foreach (LanguageInitUtils label in FindObjectsOfType<LanguageInitUtils>())
        {
            label.ResetLanguage();
        }
        foreach (Language_GameObject group in FindObjectsOfType<Language_GameObject>())
        {
            // Turning each group off and on again reruns its enable handling under the new
            // language.
            group.enabled = false;
            group.enabled = true;
        }
        UIManager.instance.ShowUI_CombatField();
        PlayerInput.EnableInput();
	}


}
