/*
 * When enabled, each group's object is shown only if Config.USERLANGUAGE is in that group's
 * language list, and hidden otherwise.
 */
using UnityEngine;
using System.Collections.Generic;
using EnumDefine;

public class Language_GameObject : MonoBehaviour {
    public List<Language_GameObject_Group> languageGoList;

    void OnEnable() {
        for (int i = 0; i < languageGoList.Count; i++) {
            // Null groups and groups without an object are skipped; a group with an empty language
            // array ends up hidden.
            if (languageGoList[i] != null && languageGoList[i].go != null) {
                bool isShow = false;
                for (int j = 0; j < languageGoList[i].language.Length; j++) {
                    if (languageGoList[i].language[j] == Config.USERLANGUAGE) {
                        isShow = true;
                    }
                }
                languageGoList[i].go.SetActive(isShow);
            }
        }
    }
}

[System.Serializable]
public class Language_GameObject_Group
{
    public Language_GameObject_Group() { }
    public ENUM_Lanaguage[] language;
    public GameObject go;
}
