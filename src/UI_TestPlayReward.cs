/*
 * Shows the test-play rewards stored in world data as one numbered text, then clears them from
 * world data. Each entry is split into a tag and a value, and the tag selects which localized
 * format string the value is placed into.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_TestPlayReward : MonoBehaviour {
    public Text testPlayRewardText;
    
    public void ShowTestPlayReward() {
        string testPlayContent = StaticDataManager.languageLib.GetLanaguage("uiText_testPlayReward_content") + "\n" ;

        for (int i = 0; i < RuntimeDataManager.worldData.testplayRewardList.Count; i++) {
            string[] data = DataUtils.SplitStringToStringList(RuntimeDataManager.worldData.testplayRewardList[i]);

            // Entries with fewer than two parts are skipped but still use up a number, so a
            // skipped second entry leaves the list numbered 1, 3.
            if (data.Length > 1) {
                testPlayContent += "\n" + (i + 1) + ": ";
                // An unknown tag still writes its number, with nothing after it.
                switch (data[0]) {
                    case "HAS_TESTPLAY": {
                            testPlayContent += string.Format(StaticDataManager.languageLib.GetLanaguage("uiText_testPlayReward_hasTestPlay"), data[1]);
                            break;
                        }
                    case "HAS_SOUL": {
                            testPlayContent += string.Format(StaticDataManager.languageLib.GetLanaguage("uiText_testPlayReward_hasSoul"), data[1]);
                            break;
                        }
                    case "HAS_TALENT": {
                            testPlayContent += string.Format(StaticDataManager.languageLib.GetLanaguage("uiText_testPlayReward_hasTalent"), data[1]);
                            break;
                        }
                    case "HAS_EQUIPMENT": {
                            testPlayContent += string.Format(StaticDataManager.languageLib.GetLanaguage("uiText_testPlayReward_hasEquipment"), data[1]);
                            break;
                        }
                }
            }
        }

        testPlayRewardText.text = testPlayContent;
        // Runs only after the loop has read every entry, so the text is complete before the list
        // is cleared.
        RuntimeDataManager.worldData.CleanTestPlayReward();

        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_TalentUpgrade_success");

    }
    
    public void OnBTNCallback_Close() {
        this.gameObject.SetActive(false);
        SoundCue.PlayPrefabAndDestroy(Config.PREFAB_UIGENERALWINDOWCLOSE);
    }
}
