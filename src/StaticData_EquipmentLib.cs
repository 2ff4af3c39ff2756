/*
 * Builds the equipment table from the persistent data folder, turning each row into a
 * StaticData_EquipItem. Its per-level stats, skills and upgrade costs are padded to
 * Config.EQUIPMENT_UPGRADELEVEL_CAP entries. The SetAttr helpers and SetSkillItem share one rule:
 * a list cell fills the levels in order, the last given value repeats for the remaining levels,
 * and values past the cap are dropped. Skills are looked up in the skill library while this table
 * loads. Three fixed weapon meshes are loaded after the rows.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class StaticData_EquipmentLib : GameData {

	public StaticData_EquipItem[] equipList;

	//mesh
	public Mesh generalMesh_Sword;
	public Mesh generalMesh_Twohand;
	public Mesh generalMesh_Bow;

	public StaticData_EquipmentLib()
	{
		dataName = "StaticData_EquipmentLib";
	}

	public override void InitGameData ()
	{
		base.InitGameData ();
		//读取本地文件
		List<StaticData_EquipItem> itemList = new List<StaticData_EquipItem>();
		//设置地址
		byte[] bytes =File.ReadAllBytes(Config.PersistentPath + "/StaticDataTXT/EquipmentLib.bytes");
		string text = DataUtils.GetString(bytes);
		string[] lineArray = text.TrimEnd('\n').Split('\n');
		for (int i = 2; i < lineArray.Length; i++)
		{
			string[] fieldArray = lineArray[i].Split('\t');
			StaticData_EquipItem item = new StaticData_EquipItem();
			item.equipId = Fun.GetInt(fieldArray[0]);
			item._equipName = fieldArray[1];
			item._equipDes=fieldArray[2];
			item._lockDes = fieldArray[3];
			string[] levelStrs = DataUtils.SplitStringToStringList(fieldArray[4]);
			item.equipSpawnLevel = new int[levelStrs.Length];
			for(int j=0;j< levelStrs.Length;j++)
			{
				item.equipSpawnLevel[j] = Fun.GetInt(levelStrs[j]);
			}
			item.itemId= Fun.GetInt(fieldArray[5]);
			item.itemPieceId=Fun.GetInt(fieldArray[6]);
			item.equipRare= Fun.GetInt(fieldArray[7]);
			item.equipType= (EnumDefine.ENUM_EquipType)Fun.GetInt(fieldArray[8]);
			item.skin=fieldArray[9];
			// Resources.Load returns null when no asset exists at that path, and the as-cast also
			// gives null for an asset that is not a mesh, so weaponMesh can be null.
			item.weaponMesh = Resources.Load("WeaponMesh/" + fieldArray[10]) as Mesh;
			item.baseSpeed=SetAttrInt(fieldArray[11]);
			item.baseHP = SetAttrInt(fieldArray[12]);
			item.baseAtk = SetAttrInt(fieldArray[13]);
			item.baseDef=SetAttrInt(fieldArray[14]);
			item.baseDamageRes = SetAttrFloat(fieldArray[15]);
			item.baseCrit=SetAttrInt(fieldArray[16]);
			item.baseCooldown=SetAttrInt(fieldArray[17]);
			item.attrStr = SetAttrString(fieldArray[18]);
			item.passiveStr=SetAttrString(fieldArray[19]);
			item.skillDataList = SetSkillItem(fieldArray[20]);
			item.upgradeMaterialList = new string[Config.EQUIPMENT_UPGRADELEVEL_CAP];
			string[] matIdArray=DataUtils.SplitStringToStringList(fieldArray[21]);
			string[] matArray = DataUtils.SplitStringToStringListBrace(fieldArray[22]);
			// Levels past the end of matArray reuse the previous level's amount list, so the costs
			// of the last listed level repeat up to the cap.
			string curMaterialStr=matArray[0];
			for(int j=0;j< Config.EQUIPMENT_UPGRADELEVEL_CAP; j++)
			{
				string str="";
				string mat=j<matArray.Length? matArray[j] : curMaterialStr;
				curMaterialStr = mat;
				string[] amountArray=DataUtils.SplitStringToStringList(mat);
				for(int k=0;k< matIdArray.Length; k++)
				{
					// amountArray needs at least as many entries as matIdArray, or this throws.
					int amount=Fun.GetInt(amountArray[k]);
					if(amount>0)
					{
						// Only materials with a positive amount are written. For example, ids 101
						// and 102 with amounts 5 and 0 give "[101:5]", and a level whose amounts
						// are all zero gets an empty string.
						str += "[" + matIdArray[k] + ":" + amount + "]";
					}
				}
				item.upgradeMaterialList[j]=str;
			}
			item.param1= fieldArray[23];
			item.param2=fieldArray[24];
			
			itemList.Add(item);
		}
		equipList = itemList.ToArray ();

		generalMesh_Sword = Resources.Load("WeaponMesh/wpn_sword_01001") as Mesh;
		generalMesh_Twohand = Resources.Load("WeaponMesh/wpn_twohand_02001") as Mesh;
		generalMesh_Bow = Resources.Load("WeaponMesh/wpn_bow_03002") as Mesh;

	}

	public StaticData_EquipItem GetEquipmentById(int id)
	{
		for (int i=0;i<equipList.Length;i++)
		{
			// Returns the first match or null. equipList is null until InitGameData has run.
			if(equipList[i].equipId==id)
			{
				return equipList[i];
			}
		}
		return null;
	}


	private int[] SetAttrInt(string value)
	{
		// Example with a cap of 5: a cell listing 10 and 20 yields 10, 20, 20, 20, 20. cur carries
		// the last value read into the levels that the cell does not cover.
		int[] temp=new int[Config.EQUIPMENT_UPGRADELEVEL_CAP];
		string[] array = DataUtils.SplitStringToStringList(value);
		int cur=Fun.GetInt(array[0]);
		for(int i=0;i< Config.EQUIPMENT_UPGRADELEVEL_CAP; i++)
		{
			temp[i]=(i<array.Length)? Fun.GetInt(array[i]):cur;
			cur=temp[i];
		}
		return temp;
	}

	private float[] SetAttrFloat(string value)
	{
		float[] temp=new float[Config.EQUIPMENT_UPGRADELEVEL_CAP];
		string[] array = DataUtils.SplitStringToStringList(value);
		float cur=Fun.GetInt(array[0]);
		for(int i=0;i< Config.EQUIPMENT_UPGRADELEVEL_CAP; i++)
		{
			temp[i]=(i<array.Length)? Fun.GetFloat(array[i]):cur;
			cur=temp[i];
		}
		return temp;
	}

	private string[] SetAttrString(string value)
	{
		string[] temp=new string[Config.EQUIPMENT_UPGRADELEVEL_CAP];
		string[] array = DataUtils.SplitStringToStringList(value);
		string cur=array[0];
		for(int i=0;i< Config.EQUIPMENT_UPGRADELEVEL_CAP; i++)
		{
			temp[i]=(i<array.Length)? array[i]:cur;
			cur=temp[i];
		}
		return temp;
	}

	private StaticData_SkillItem[] SetSkillItem(string value)
	{
		// Each level stores whatever GetSkillById returns for its id. Levels past the listed
		// entries repeat the last id, which is then looked up again.
		StaticData_SkillItem[] temp=new StaticData_SkillItem[Config.EQUIPMENT_UPGRADELEVEL_CAP];
		string[] array = DataUtils.SplitStringToStringList(value);
		int cur=Fun.GetInt(array[0]);
		for(int i=0;i< Config.EQUIPMENT_UPGRADELEVEL_CAP; i++)
		{
			int id=(i<array.Length)? Fun.GetInt(array[i]):cur;
			temp[i]=StaticDataManager.skillLib.GetSkillById(id);
			cur=id;
		}
		return temp;
	}
	


}
