/*
 * Both typed entry points resolve their static data's name and pass it to UpdateUI_AnyStr, the
 * only place that sets text and starts the timer.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Short-lived hint (achievement, daily mission, arena wave) that destroys itself after two seconds.
/// </summary>
public class UI_AchievementHint : MonoBehaviour
{
    public Text hintText;

    public void UpdateUI_AchievementHint(RuntimeData_AchievementItem achievementData)
    {
        UpdateUI_AnyStr(achievementData.GetAchievementData().achievementName);
    }

    public void UpdateUI_DailyMissionHint(RuntimeData_DailyMissionItem dailyMissionData)
    {
        UpdateUI_AnyStr(dailyMissionData.GetDailyMissionData().dailyMissionName);
    }

    public void UpdateUI_AnyStr(string str)
    {
        hintText.text = str;
        // Each call starts another coroutine; a second call within two seconds changes the text,
        // but the first timer still destroys the object on schedule.
        StartCoroutine(DoDestroy());
    }

    IEnumerator DoDestroy()
    {
        yield return new WaitForSeconds(2f);
        Destroy(gameObject);
    }
}
