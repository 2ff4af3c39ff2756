/*
 * Renders one daily mission row from its runtime data and static definition, or a blank row, and
 * handles the row's claim and delete buttons. The row keeps the runtime data it last displayed,
 * which both buttons need. Each button rebuilds the achievement panel view after changing the
 * mission data.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 挑战实体
/// </summary>
public class UI_DailyMissionItem : MonoBehaviour
{
    public Text dailyMissionNameText;
    public Text dailyMissionDesText;
    public Text rewardText;
    public Text finishProgressText;

    public GameObject unFinishGO;
    public GameObject getRewardBTN;    
    public GameObject delBTN;

    private RuntimeData_DailyMissionItem curRuntimeDailyMissionData;

    public void UpdateUI_DailyMissionItem(RuntimeData_DailyMissionItem runtimeDailyMissionData)
    {
        curRuntimeDailyMissionData = runtimeDailyMissionData;

        StaticData_DailyMissionItem staticData = curRuntimeDailyMissionData.GetDailyMissionData();
        dailyMissionNameText.text = staticData.dailyMissionName;
        dailyMissionDesText.text = staticData.dailyMissionDes;



        string rewardstr = string.Empty;

        // Only the "Soul" and "Item" reward types are handled; any other type leaves the reward
        // text empty.
        switch(staticData.dailyMissionRewardType)
        {
            case "Soul":

                rewardstr = string.Format(StaticDataManager.languageLib.GetLanaguage("uiText_DailyMission_Reward_Soul"), Fun.GetInt(staticData.dailyMissionRewardValue));
                break;
            case "Item":

                // Each entry parses to a Vec2, with x as the loot item id and y as the count. Ids
                // not found in the loot library are skipped.
                string[] itemStrArr = DataUtils.SplitStringToStringList(staticData.dailyMissionRewardValue);

                for (int i =0; i < itemStrArr.Length; i++)
                {
                    Vec2 vec2 = Fun.GetVec2(itemStrArr[i]);
                    
                    StaticData_LootItem lootItem = StaticDataManager.lootItemLib.GetLootItemById(vec2.x);

                    if (lootItem != null)
                    {
                        // Entries are joined by newlines, with none after the final entry.
                        rewardstr += lootItem.itemName + " X " + vec2.y + (i == itemStrArr.Length-1 ? string.Empty : "\n");
                    }
                }

                break;
        }

        rewardText.text = rewardstr;

        // A finished mission shows only the claim button. An unfinished one shows a delete button
        // and its progress as current count over target, for example "2 / 5".
        if (curRuntimeDailyMissionData.isFinished)
        {
            unFinishGO.SetActive(false);
            getRewardBTN.SetActive(true);
            delBTN.SetActive(false);
        }
        else
        {

           
            unFinishGO.SetActive(true);
            getRewardBTN.SetActive(false);
            delBTN.SetActive(true);

            finishProgressText.text = curRuntimeDailyMissionData.curCount + " / " +staticData.targetCount;
        }

    }

    public void UpdateUI_DailyMissionNull()
    {
        curRuntimeDailyMissionData = null;
        dailyMissionNameText.text = string.Empty;
        dailyMissionDesText.text = string.Empty;
        rewardText.text = string.Empty;
        finishProgressText.text = string.Empty;
        unFinishGO.SetActive(false);
        getRewardBTN.SetActive(false);
        delBTN.SetActive(false);
    }

    public void DisposeUI_DailyMissionItem()
    {
        curRuntimeDailyMissionData = null;
    }

    public void BTNCallback_GetReward()
    {

        // Requires UpdateUI_DailyMissionItem to have set the data; after a blank row or
        // DisposeUI_DailyMissionItem, the field is null.
        RuntimeDataManager.dailyMissionData.GetDailyMissionReward(curRuntimeDailyMissionData.dailyMissionId);

		SoundCue.PlayPrefabAndDestroy ("SFX/SFX_UI_General_Click");

        UIManager.instance.achievementPanel.ShowUI_DailyMissionReward(curRuntimeDailyMissionData.GetDailyMissionData());
    }

    public void BTNCallback_Del()
    {
        RuntimeDataManager.dailyMissionData.DeleteDaiyMission(curRuntimeDailyMissionData.dailyMissionId);

		SoundCue.PlayPrefabAndDestroy ("SFX/SFX_UI_General_Click");

        UIManager.instance.achievementPanel.ShowUI_DailyMission();
    }
}
