/*
 * Holds the look an NPC should wear, set in the inspector, and applies it to an owner on
 * ResetSkin.
 */
using UnityEngine;

// Dresses an NPC model in a player-style armor skin, hair and weapon.
public class ActiveObject_PlayerSkin : MonoBehaviour
{
	public string armorSkin;
	public bool isShowMouth = true;
	public bool isShowEar = true;
	public bool isShowHairMain = true;
	public bool isShowHairBack = true;
	public bool isShowHairTop = true;
	public int hairId;
	public Color hairColor = Color.white;
	public string weaponSkin = string.Empty;

	public void ResetSkin(ActiveObject_Base owner)
	{
		ActiveObject_ModelManager_NPC model = owner.modelManager as ActiveObject_ModelManager_NPC;
		// The owner's model manager must be the NPC kind; its skin controller is reset before
		// armor and weapon are applied over it.
		model.setSkinController.InitSetSkin();
		model.SetArmorSkin(armorSkin, isShowMouth, isShowEar, isShowHairMain, isShowHairBack, isShowHairTop, hairId, hairColor);
		model.SetWeaponSkin(weaponSkin);
	}
}
