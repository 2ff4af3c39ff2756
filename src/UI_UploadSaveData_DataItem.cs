/*
 * Fills seven text fields that summarize one save, given either the local or the server data sets.
 * Lock dictionaries count an entry as unlocked when its value is false, and each is shown as
 * "unlocked/total". For example, {1:false, 2:true, 3:false} shows "2/3", and an empty dictionary
 * shows "0/0". Talents count as unlocked when their level is above zero. The materials field shows
 * the sum of all resource counts.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UI_UploadSaveData_DataItem : MonoBehaviour
{
	public Text soulText;
	public Text weaponTypeCountText;
	public Text weaponCountText;
	public Text passiveCountText;
	public Text petText;
	public Text talentText;
	public Text matText;

	public void UpdateUI_UploadSaveData_DataItem(RuntimeData_WorldData worldData,
		RuntimeData_Equipments equipData,
		RuntimeData_Pet  petData,
		RuntimeData_Passive passiveData,
		RuntimeData_Talent talentData, 
		RuntimeData_ResourceItem resourceData
	)
	{
		// World
		soulText.text = worldData.curMainPlayerSoul.ToString ();

		// Both counters are reset before each section because they are shared by every section.
		int unlockedCount;
		int allCount;

		// Weapons
		unlockedCount = 0;
		allCount = 0;
		foreach (KeyValuePair<EnumDefine.ENUM_EquipType,bool> val in equipData.equipTypeLockDic) {
			allCount++;
			if (val.Value == false) {
				unlockedCount++;
			}
		}
		weaponTypeCountText.text = unlockedCount + "/" + allCount;

		unlockedCount = 0;
		allCount = 0;
		foreach (KeyValuePair<int,bool> val in equipData.equipLockDic) {
			allCount++;
			if (val.Value == false) {
				unlockedCount++;
			}
		}
		weaponCountText.text = unlockedCount + "/" + allCount;

		// Passive
		unlockedCount = 0;
		allCount = 0;
		foreach (KeyValuePair<int,bool> val in passiveData.passiveLockDic) {
			allCount++;
			if (val.Value == false) {
				unlockedCount++;
			}
		}
		passiveCountText.text = unlockedCount + "/" + allCount;

		// Pet
		unlockedCount = 0;
		allCount = 0;
		foreach (KeyValuePair<int,bool> val in petData.petLockDic) {
			allCount++;
			if (val.Value == false) {
				unlockedCount++;
			}
		}
		petText.text = unlockedCount + "/" + allCount;

		// Talent
		unlockedCount = 0;
		allCount = 0;
		// Talent values are levels, so any value above zero counts; a talent at level 3 counts
		// once, the same as level 1.
		foreach (KeyValuePair<int,int> val in talentData.talentDic) {
			allCount++;
			if (val.Value > 0) {
				unlockedCount++;
			}
		}
		talentText.text = unlockedCount + "/" + allCount;

		// unlockedCount is reused as a running total here. For example, resource counts 5 and 12
		// show "17"; allCount is not used in this section.
		unlockedCount = 0;
		foreach (KeyValuePair<int,int> val in resourceData.resourceCount) {
			unlockedCount += val.Value;
		}
		matText.text = unlockedCount.ToString();
	}
}
