/*
 * Loads the follow-pet table and looks pets up by id. Each row yields six consecutive attribute
 * ids and five levels of upgrade costs. One cell lists the material ids, and five further cells
 * list each level's amounts against those ids.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class StaticData_FollowPetLib : GameData {

	public StaticData_FollowPetItem[] petList;

	public StaticData_FollowPetLib()
	{
		dataName = "StaticData_FollowPetLib";
	}

	public override void InitGameData ()
	{
		base.InitGameData ();
		//读取本地文件
		List<StaticData_FollowPetItem> itemList = new List<StaticData_FollowPetItem>();
		//设置地址
		byte[] bytes =File.ReadAllBytes(Config.PersistentPath + "/StaticDataTXT/FollowPetLib.bytes");
		string text = DataUtils.GetString(bytes);
		string[] lineArray = text.TrimEnd('\n').Split('\n');
		for (int i = 2; i < lineArray.Length; i++)
		{
			string[] fieldArray = lineArray[i].Split('\t');
			StaticData_FollowPetItem item = new StaticData_FollowPetItem();
			item.petId = Fun.GetInt(fieldArray[0]);
			item._petName = fieldArray[1];
			item._petDes=fieldArray[2];
			item.roleId= Fun.GetInt(fieldArray[3]);
			item.aiId= Fun.GetInt(fieldArray[4]);
            item.attrIdList = new int[6];
            // Column 5 holds a base id, and the six entries count up from it, so 300 gives 300
            // through 305.
            item.attrIdList[0] = Fun.GetInt(fieldArray[5]);
            for (int j = 1; j < 6; j++)
            {
                item.attrIdList[j] = Fun.GetInt(fieldArray[5]) + j;
            }
            item.isSoulPrice = Fun.GetBool(fieldArray[6]);
            item.price = Fun.GetInt(fieldArray[7]);

            //升级材料
            string[] upgradeMatIdStrArray = DataUtils.SplitStringToStringList(fieldArray[8]);
            // The first listed material id is also kept as the main material. It still appears in
            // every level's list below.
            item.upgradeMainMatId = Fun.GetInt(upgradeMatIdStrArray[0]);
            item.upgradeMatList = new List<List<Vec2>>();

            for(int j=0;j<5;j++)
            {
                List<Vec2> tempList = new List<Vec2>();
                // Columns 9 to 13 hold the five levels. Amounts pair with material ids by
                // position, and zero amounts are kept, so each amount cell needs at least as many
                // entries as there are ids.
                string[] tempArray = DataUtils.SplitStringToStringList(fieldArray[9 + j]);
                for (int k = 0; k < upgradeMatIdStrArray.Length; k++)
                {
                    tempList.Add(new Vec2(Fun.GetInt(upgradeMatIdStrArray[k]), Fun.GetInt(tempArray[k])));
                }
                item.upgradeMatList.Add(tempList);
            }

            itemList.Add(item);
		}
		petList = itemList.ToArray ();
	}

	public StaticData_FollowPetItem GetFollowPetDataById(int id)
	{
        for (int i = 0; i < petList.Length; i++)
        {
            // Returns the first match or null. petList is null before InitGameData runs.
            if (petList[i].petId == id)
            {
                return petList[i];
            }
        }
        return null;
	}

}
