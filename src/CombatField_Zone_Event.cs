/*
 * Serves as the base class for zone events. InitSceneEvent stores the owning zone in zoneOwner.
 * Subclasses override it to set their name and type, and override ExecuteEvent to act on that
 * zone, so init must come first.
 */
using UnityEngine;
using System;

[Serializable]
public class CombatField_Zone_Event
{
    public enum ENUM_ZoneEventType
    {
        E_None,
        E_SetTEGroup,           //设置TEGroup
        E_SetZoneFinish,        //设置地图完成状态
        E_SetBlocker,           //设置开关
        E_SpawnTreasureChest,   //生成宝箱
        E_SpawnSingleItem,      //生成单个道具
        E_ShowBoss,             //展示Boss出场
        E_ShowTutorial,         //展示教学关引导
        E_SpawnPortal,          //生成传送门
    }
    public string eventName;
    public ENUM_ZoneEventType eventType;

    protected CombatField_Zones zoneOwner;
    public virtual void InitSceneEvent(CombatField_Zones zone)
    {
        zoneOwner = zone;
    }

    public virtual void ExecuteEvent()
    {

    }
}
