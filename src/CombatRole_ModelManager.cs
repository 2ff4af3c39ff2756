/*
 * Binds a role's Spine model to its CombatRole. SetOwner, called from InitRole, wires the body
 * boxes, the animation wrapper, the Spine event handler and the skill listeners. Spine events then
 * reach either the player's pick handler or every skill listener. The remaining methods rebuild
 * hit boxes, attach hit effects, and apply hair skins and colors.
 */
using UnityEngine;

public class CombatRole_ModelManager : MonoBehaviour
{
	[System.NonSerialized]
	public CombatRole roleOwner;
	public Spine.Unity.SkeletonAnimation aniController;
	public SetSkin setSkinController;
	public Transform topPoint;
	public BodyPart bodyBox;
	public BodyPart bodySize;
	public BodyPart atkSize;
	public float size = 1f;
	[System.NonSerialized]
	public CombatRole_AnimationManager aniManager;
	BaseSkillListener[] skillListenerList = new BaseSkillListener[0];

	public void SetOwner(CombatRole o)
	{
		roleOwner = o;
		aniManager = new CombatRole_AnimationManager(aniController);
		// The hit box and the attack box follow their own transforms, while bodySize follows the
		// role's root transform.
		bodyBox.rootTrans = bodyBox.transform;
		bodySize.rootTrans = o.transform;
		bodyBox.ResetBodyBox();
		bodySize.ResetBodyBox();
		if (atkSize != null)
		{
			atkSize.rootTrans = atkSize.transform;
			atkSize.ResetBodyBox();
		}
		// Without a set top point the model's own transform is used, and TakeDamage places damage
		// numbers there.
		if (topPoint == null)
			topPoint = transform;
		if (aniController != null)
		{
			// Removing the handler before adding it keeps a single subscription when SetOwner runs
			// again, for instance when a network init repeats InitRole.
			aniController.state.Event -= OnAnimEvent;
			aniController.state.Event += OnAnimEvent;
		}
		// Inactive children are included, so disabled skill listeners are bound too.
		skillListenerList = o.GetComponentsInChildren<BaseSkillListener>(true);
		for (int i = 0; i < skillListenerList.Length; i++)
			skillListenerList[i].SetOwner(this);
	}

	void OnAnimEvent(Spine.TrackEntry entry, Spine.Event e)
	{
		// The pick event goes only to player roles and is not passed on to the skill listeners.
		if (e.Data.Name == "ActionEvent_PickInteractiveItem" && roleOwner is CombatRole_Player)
		{
			(roleOwner as CombatRole_Player).ActionEvent_PickInteractiveItem();
			return;
		}
		for (int i = 0; i < skillListenerList.Length; i++)
			skillListenerList[i].GetEventData(e);
	}

	public void RecalculateBodyBox(bool isBodyBox = true, bool isBodySize = true, bool isAtkSize = false)
	{
		// By default the hit box and body size are rebuilt, but not the attack box.
		if (isBodyBox)
			bodyBox.ReCalculateBox();
		if (isBodySize)
			bodySize.ReCalculateBox();
		if (isAtkSize && atkSize != null)
			atkSize.ReCalculateBox();
	}

	public void AddHitImpactEffect(string resPath)
	{
		// A null pool result is ignored; otherwise the effect is parented to the model at its
		// origin.
		Transform effect = ObjectPool.instance.GetObjectByResPath(resPath);
		if (effect == null)
			return;
		effect.SetParent(transform);
		effect.localPosition = Vector3.zero;
	}

	public void SetHairStyle(int hairId, Color c)
	{
		StaticData_HairStyleItem hairStyleData = StaticDataManager.hairStyleLib.GetHairStyleDataById(hairId);
		if (hairStyleData == null || setSkinController == null)
			return;
		// Paths follow Hair/<id>/<id>_<part>, so hairId 3 gives Hair/3/3_hairBack. The ear slot
		// gets a sprite but no color, while eyebrows and beard take the hair color.
		setSkinController.SetSkin_UpdateSlot("HAIR_BACK", "Hair/" + hairId + "/" + hairId + "_hairBack");
		setSkinController.SetSkin_UpdateSlot("HAIR_TOP", "Hair/" + hairId + "/" + hairId + "_hairTop");
		setSkinController.SetSkin_UpdateSlot("HAIR", "Hair/" + hairId + "/" + hairId + "_hairMain");
		setSkinController.SetSkin_UpdateSlot("HAIR_EAR", "Hair/" + hairId + "/" + hairId + "_ear");
		setSkinController.SetSkin_UpdateSlotColor("HAIR_BACK", c);
		setSkinController.SetSkin_UpdateSlotColor("HAIR_TOP", c);
		setSkinController.SetSkin_UpdateSlotColor("HAIR", c);
		setSkinController.SetSkin_UpdateSlotColor("EYEBOWS", c);
		setSkinController.SetSkin_UpdateSlotColor("BEARD", c);
		setSkinController.isShowEarForHair = hairStyleData.isShowEar;
		setSkinController.isShowMouthForHair = hairStyleData.isShowMouth;
		setSkinController.RecheckShowMouthAndEar();
	}
}
