using UnityEngine;

/// <summary>
/// One row of the achievement list (pooled by UI_AchievementManager).
/// </summary>
public class UI_AchievementItem : MonoBehaviour
{
    public void UpdateUI_AchievementItem(RuntimeData_AchievementItem achievementData)
    {
        throw new System.NotImplementedException();
    }

    public void DisposeUI_AchievementItem()
    {
        throw new System.NotImplementedException();
    }
}
