/*
 * Applies a Spine skin and then puts slot overrides on top. Each chosen attachment is remembered
 * per slot, so it can come back after the slot is hidden, and five visibility flags decide which
 * head slots show. Changing the skin resets the slots to setup pose and forgets all overrides, so
 * slot updates must come after it. Attachments are fetched from the skeleton once per slot and
 * path and then cached.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;
using Spine.Unity;

// Spine skin controller: body skin, slot attachments and colours, and which mouth/ear/hair slots show.
public class SetSkin : MonoBehaviour
{
	public SkeletonAnimation aniController;
	public string initSkin;
	/// <summary>
	/// ANDed with the mouth and ear flags, so either one can hide those slots.
	/// </summary>
	public bool isShowEarForHair = true;
	public bool isShowMouthForHair = true;

	bool isShowMouth = true, isShowEar = true, isShowHairMain = true, isShowHairBack = true, isShowHairTop = true;
	/// <summary>
	/// Slot name mapped to the path set by SetSkin_UpdateSlot; cleared on every skin change.
	/// </summary>
	Dictionary<string, string> slotAttachmentDic = new Dictionary<string, string>();

	// Attachments looked up by "slot/path", shared by every controller.
	static Dictionary<string, Attachment> attachmentDic = new Dictionary<string, Attachment>();

	public static void InitSkinData()
	{
		attachmentDic.Clear();
	}

	public void InitSetSkin()
	{
		SetSkin_UpdateSkin(initSkin, true, true, true, true, true);
	}

	public void SetSkin_UpdateSkin(string skinName, bool isShowMouth, bool isShowEar, bool isShowHairMain, bool isShowHairBack, bool isShowHairTop)
	{
		this.isShowMouth = isShowMouth;
		this.isShowEar = isShowEar;
		this.isShowHairMain = isShowHairMain;
		this.isShowHairBack = isShowHairBack;
		this.isShowHairTop = isShowHairTop;

		Skeleton skeleton = aniController.skeleton;
		if (!string.IsNullOrEmpty(skinName))
		{
			skeleton.SetSkin(skinName);
		}
		// Setup pose first, then overrides forgotten, then visibility reapplied, so hidden slots
		// stay empty after the reset.
		skeleton.SetSlotsToSetupPose();
		slotAttachmentDic.Clear();
		RecheckShowMouthAndEar();
	}

	public void SetSkin_UpdateSlot(string slotName, string attachmentPath)
	{
		// Stored before the slot lookup, so the choice outlives a missing slot and a
		// hide-then-show cycle.
		slotAttachmentDic[slotName] = attachmentPath;
		Slot slot = aniController.skeleton.FindSlot(slotName);
		if (slot != null)
		{
			slot.Attachment = GetAttachment(slotName, attachmentPath);
		}
	}

	public void SetSkin_UpdateSlotColor(string slotName, Color c)
	{
		Slot slot = aniController.skeleton.FindSlot(slotName);
		if (slot != null)
		{
			slot.R = c.r;
			slot.G = c.g;
			slot.B = c.b;
			slot.A = c.a;
		}
	}

	public void RecheckShowMouthAndEar()
	{
		SetSlotVisible("MOUTH", isShowMouth && isShowMouthForHair);
		SetSlotVisible("HAIR_EAR", isShowEar && isShowEarForHair);
		SetSlotVisible("HAIR", isShowHairMain);
		SetSlotVisible("HAIR_BACK", isShowHairBack);
		SetSlotVisible("HAIR_TOP", isShowHairTop);
	}

	void SetSlotVisible(string slotName, bool value)
	{
		Slot slot = aniController.skeleton.FindSlot(slotName);
		if (slot == null)
		{
			return;
		}
		string path;
		// A shown slot gets its remembered attachment, or else its setup-pose one.
		if (!value)
		{
			slot.Attachment = null;
		}
		else if (slotAttachmentDic.TryGetValue(slotName, out path))
		{
			slot.Attachment = GetAttachment(slotName, path);
		}
		else
		{
			slot.SetToSetupPose();
		}
	}

	Attachment GetAttachment(string slotName, string path)
	{
		// Example key: slot "HAIR" with path "x" gives "HAIR/x". The cache is shared by all
		// controllers, and a null result is cached too.
		string key = slotName + "/" + path;
		Attachment att;
		if (!attachmentDic.TryGetValue(key, out att))
		{
			att = aniController.skeleton.GetAttachment(slotName, path);
			attachmentDic[key] = att;
		}
		return att;
	}
}
