/*
 * Holds one follow-pet row: language keys for its name and description, resolved on read, plus its
 * price, attribute ids and per-level upgrade costs.
 */
using UnityEngine;
using System.Collections.Generic;

public class StaticData_FollowPetItem
{
    public int petId;
    public string _petName;
    public string _petDes;
    public int roleId;
    public int aiId;
    public int[] attrIdList;
    public int price;
    public bool isSoulPrice;
    public int upgradeMainMatId;//主材料
    /// <summary>
    /// The outer list has one entry per upgrade level, and each inner list holds one Vec2 per
    /// material, built from its id and amount. StaticData_FollowPetLib replaces this initial list
    /// when it loads.
    /// </summary>
    public List<List<Vec2>> upgradeMatList = new List<List<Vec2>>();//升级材料

    public string petName
    {
        get
        {
            return StaticDataManager.languageLib.GetLanaguage(_petName);
        }
    }

    public string petDes
    {
        get
        {
            return StaticDataManager.languageLib.GetLanaguage(_petDes);
        }
    }
}
