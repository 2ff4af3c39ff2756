/*
 * Renders an achievement's name, description and state, and claims its reward from the button,
 * keeping the runtime item it was given so the claim knows which achievement to pay out.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the achievement list (pooled by UI_AchievementManager).
/// </summary>
public class UI_AchievementItem : MonoBehaviour
{
    public Text achievementNameText;
    public Text achievementDesText;
    public GameObject unFinishGO;
    public GameObject getRewardBTN;
    public GameObject finishedGO;

    private RuntimeData_AchievementItem curRuntimeAchievementData;

    public void UpdateUI_AchievementItem(RuntimeData_AchievementItem achievementData)
    {
        curRuntimeAchievementData = achievementData;
        StaticData_AchievementItem staticData = achievementData.GetAchievementData();
        achievementNameText.text = staticData.achievementName;
        achievementDesText.text = staticData.achievementDes;

        // Provided a claimed achievement is always finished, exactly one of the three objects
        // shows: unfinished, claimable, or claimed.
        unFinishGO.SetActive(!achievementData.isFinished);
        getRewardBTN.SetActive(achievementData.isFinished && !achievementData.isGetReward);
        finishedGO.SetActive(achievementData.isGetReward);
    }

    public void DisposeUI_AchievementItem()
    {
        curRuntimeAchievementData = null;
    }

    public void BTNCallback_GetReward()
    {
        // Relies on the stored item, so UpdateUI_AchievementItem must have run; after
        // DisposeUI_AchievementItem the field is null and this line throws.
        RuntimeDataManager.achievementData.GetAchievementReward(curRuntimeAchievementData.achievementId);
        RuntimeDataManager.UpdateUserData(false, true, true, true, false, false, false, true);

        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Click");

        UIManager.instance.achievementPanel.ShowUI_AchievementReward(curRuntimeAchievementData.GetAchievementData());
    }
}
