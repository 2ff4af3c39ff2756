/*
 * A model manager for NPCs that also dresses their Spine skin. After the base setup, SetOwner
 * either lets an ActiveObject_PlayerSkin on the same object reset the skin or initializes
 * setSkinController. The Set methods then change hair, armor and weapon attachments through that
 * controller.
 */
using UnityEngine;

public class ActiveObject_ModelManager_NPC : ActiveObject_ModelManager
{
	public SetSkin setSkinController;





	public override void SetOwner(ActiveObject_Base o)
	{
		base.SetOwner(o);

		// An ActiveObject_PlayerSkin component takes precedence; without one, setSkinController
		// must be assigned.
		if (GetComponent<ActiveObject_PlayerSkin>())
		{
			GetComponent<ActiveObject_PlayerSkin>().ResetSkin(o);
		}
		else
		{

			setSkinController.InitSetSkin();
		}
	}








	public void SetHairStyle(int hairId, Color c)
	{
		StaticData_HairStyleItem hairStyleData = StaticDataManager.hairStyleLib.GetHairStyleDataById(hairId);

		// An unknown hair id or a missing controller leaves the skin unchanged.
		if (hairStyleData == null || setSkinController == null)
		{
			return;
		}

		//================发型================
		setSkinController.SetSkin_UpdateSlot("HAIR_BACK", "Hair/" + hairId + "/" + hairId + "_hairBack");
		// Each slot uses a path built from the id, such as Hair/3/3_hairTop for id 3.
		setSkinController.SetSkin_UpdateSlot("HAIR_TOP", "Hair/" + hairId + "/" + hairId + "_hairTop");
		setSkinController.SetSkin_UpdateSlot("HAIR", "Hair/" + hairId + "/" + hairId + "_hairMain");
		setSkinController.SetSkin_UpdateSlot("HAIR_EAR", "Hair/" + hairId + "/" + hairId + "_ear");

		// The colour goes to the hair slots and to the eyebrows and beard; the ear slot is not
		// tinted.
		setSkinController.SetSkin_UpdateSlotColor("HAIR_BACK", c);
		setSkinController.SetSkin_UpdateSlotColor("HAIR_TOP", c);
		setSkinController.SetSkin_UpdateSlotColor("HAIR", c);
		setSkinController.SetSkin_UpdateSlotColor("EYEBOWS", c);
		setSkinController.SetSkin_UpdateSlotColor("BEARD", c);


		// Whether the ear and mouth show comes from the hair data and is applied by
		// RecheckShowMouthAndEar.
		setSkinController.isShowEarForHair = hairStyleData.isShowEar;
		setSkinController.isShowMouthForHair = hairStyleData.isShowMouth;
		setSkinController.RecheckShowMouthAndEar();
	}








	public void SetArmorSkin(string skinName, bool isShowMouth, bool isShowEar,
		 bool isShowHairMain, bool isShowHairBack, bool isShowHairTop, int hairId, Color c)
	{
		//================身体================
		if (setSkinController != null)
		{
			setSkinController.SetSkin_UpdateSkin(skinName, isShowMouth, isShowEar, isShowHairMain, isShowHairBack, isShowHairTop);
		}


		// Hair is set after the body. Without a controller, both steps do nothing.
		SetHairStyle(hairId, c);
	}


	public void SetWeaponSkin(string skinStr) {
		if (setSkinController != null){
			// skinStr holds slot:attachment pairs. Each pair sets that slot, and entries without a
			// colon are skipped.
			string[] list = DataUtils.SplitStringToStringList(skinStr);
			for(int i = 0; i < list.Length; i++){
				string[] nd = list[i].Split(':');

				if(nd.Length > 1){
					setSkinController.SetSkin_UpdateSlot(nd[0], nd[1]);
				}
			}
		}
	}

}
