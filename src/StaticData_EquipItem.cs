/*
 * Holds one equipment row as StaticData_EquipmentLib builds it. The name, description and lock
 * text are stored as language keys and resolved through the language library on each read.
 */
using UnityEngine;

[System.Serializable]
public class StaticData_EquipItem
{
	//基础 start
	public int equipId;
	public string _equipName;
	public string _equipDes;
	/// <summary>
	/// This list is parsed from a single cell and, unlike the base stat arrays, keeps whatever
	/// length the cell gives.
	/// </summary>
	public int[] equipSpawnLevel;
	public string _lockDes;//解锁条件描述
	//基础 end
	public int itemId;
    public int itemPieceId;//装备碎片 
    public int equipRare;//装备品阶
    public EnumDefine.ENUM_EquipType equipType;
	public string skin;//装备外观 
	public Mesh weaponMesh;

    /// <summary>
    /// StaticData_EquipmentLib sizes this and the other per-level arrays below to
    /// Config.EQUIPMENT_UPGRADELEVEL_CAP entries.
    /// </summary>
    public int[] baseSpeed;
    public int[] baseHP;
    public int[] baseAtk;
    public int[] baseDef;
	public float[] baseDamageRes;
	public int[] baseCrit;
	public int[] baseCooldown;

    public string[] attrStr;
	public string[] passiveStr;
	public StaticData_SkillItem[] skillDataList;
	public string[] upgradeMaterialList;

	public string param1;
	public string param2;
	public string equipName
	{
		get
		{
			return StaticDataManager.languageLib.GetLanaguage(_equipName);
		}
	}
	
	public string equipDes
	{
		get
		{
			return StaticDataManager.languageLib.GetLanaguage(_equipDes);
		}
	}
	
	public string lockDes
	{
		get
		{
			return StaticDataManager.languageLib.GetLanaguage(_lockDes);
		}
	}
}
