/*
 * Saved state of one achievement: its id and two flags are serialized. The matching static row is
 * looked up by id on first use and cached in a field that is not serialized; a null lookup is
 * tried again on the next call.
 */
using System;

[Serializable]
public class RuntimeData_AchievementItem
{
    public int achievementId;
    public bool isFinished;
    public bool isGetReward;

    [NonSerialized]
    private StaticData_AchievementItem staticAchievementData;

    public RuntimeData_AchievementItem()
    {
    }

    public RuntimeData_AchievementItem(int id)
    {
        achievementId = id;
    }

    public StaticData_AchievementItem GetAchievementData()
    {
        if (staticAchievementData == null)
        {
            staticAchievementData = StaticDataManager.achievementLib.GetAchievementById(achievementId);
        }
        return staticAchievementData;
    }
}
