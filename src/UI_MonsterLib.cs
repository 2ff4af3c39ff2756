/*
 * Pages through the roles that the current difficulty's flag admits to the library, one at a time.
 * Each page shows the role, its kill and death counts, its level over the number of levels, and
 * the page number. Init rebuilds the list every time and starts again at the first page.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Monster library screen (opened by ActiveObject_MonsterLib): one role a page, from the roles shown
/// in the current difficulty's library, with its kill record and level from the world save.
/// </summary>
public class UI_MonsterLib : MonoBehaviour
{
    public UI_RoleItem roleItem;
    public Text killCountText;
    public Text beKilledCountText;
    public Text levelText;
    public Text pageText;

    public List<StaticData_RoleItem> roleList = new List<StaticData_RoleItem>();
    public int curIdx;

    public void Init_MonsterLib()
    {
        // Hard uses isShowInLib_Hard; every other difficulty uses isShowInLib.
        bool isHard = RuntimeDataManager.worldData.curDifficuty == EnumDefine.ENUM_Difficuty.E_Hard;
        roleList.Clear();
        StaticData_RoleItem[] roles = StaticDataManager.roleLib.roleList;
        for (int i = 0; i < roles.Length; i++)
        {
            if (isHard ? roles[i].isShowInLib_Hard : roles[i].isShowInLib)
            {
                roleList.Add(roles[i]);
            }
        }
        curIdx = 0;
        ShowRole();
    }

    void ShowRole()
    {
        // With an empty list the role view hides, and the texts keep whatever they showed before.
        roleItem.gameObject.SetActive(roleList.Count > 0);
        if (roleList.Count == 0)
        {
            return;
        }
        // The previous role's view is disposed before the next one is drawn.
        roleItem.DisposeRoleItem();
        StaticData_RoleItem roleData = roleList[curIdx];
        roleItem.UpdateRoleItem(roleData);

        RuntimeData_WorldData_KDData kdData = RuntimeDataManager.worldData.GetKDDataByRoleId(roleData.roleId);
        killCountText.text = kdData.killCount.ToString();
        beKilledCountText.text = kdData.bekilledCount.ToString();
        // For example level 2 of a role with 5 levelCount entries reads 2/5.
        levelText.text = kdData.roleLevel + "/" + roleData.levelCount.Length;
        pageText.text = (curIdx + 1) + "/" + roleList.Count;
    }

    public void BTNCallback_Next()
    {
        // Max(1, Count) keeps the modulo off zero for an empty list, where curIdx stays 0.
        curIdx = (curIdx + 1) % Mathf.Max(1, roleList.Count);
        ShowRole();
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Click");
    }

    public void BTNCallback_Prev()
    {
        // Adding Count before the modulo wraps from the first page to the last; for example 0 with
        // 4 roles gives 3.
        curIdx = (curIdx + roleList.Count - 1) % Mathf.Max(1, roleList.Count);
        ShowRole();
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Click");
    }

    public void BTNCallback_Close()
    {
        UIManager.instance.ShowUI_CombatField();
        PlayerInput.EnableInput();
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Close");
    }
}
