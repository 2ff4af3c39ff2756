/*
 * Turns an area of the combat field into an obstacle and back, either directly or through a Spine
 * animation. SetBlockerActive records the state; without animation it adds or removes blockSize at
 * once, and with animation it plays Start or End and leaves the change to the AddBlocker and
 * RemoveBlocker events that animation fires, plus a removal when End completes. A lock flag
 * refuses deactivation unless forced, and SetLocked spawns a networked locker tied to this
 * blocker. PlayAnimation events also drive child fence and legacy animations.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class SceneObject_Blocker : MonoBehaviour 
{
	public bool isActive;
	public int uniqueId;
	public SkeletonAnimation aniController;
	public BodyPart blockSize;

	public bool isLockedBlock;
	public string lockerResPath;
	public Transform lockerPos;

	// Use this for initialization
	void Start () 
	{
		// Subscribed once here, so event names keyed in the Spine data take effect for the
		// blocker's whole life.
		aniController.state.Event += Blocker_aniController_state_Event;
		// Overrides any inspector value; a lock comes only from SetIsLock or SetLocked after
		// Start.
		isLockedBlock = false;
	}

	public virtual void SetBlockerActive(bool value, bool isPlayAnim, bool isForce = false)
	{
		// Only deactivation is refused while locked; activation always goes through, and isForce
		// true bypasses the lock. Value false with a lock and isForce false returns here and
		// leaves isActive unchanged.
		if(!value && isLockedBlock && !isForce)
		{
			return;
		}

		isActive = value;
		if(isPlayAnim)
		{
			// The handler removes itself on the next Complete of any track entry, so each animated
			// call gets one completion callback.
			aniController.state.Complete += Blocker_aniController_state_Complete;
			// The blocker area is not touched here; it changes when the animation fires AddBlocker
			// or RemoveBlocker, and when End completes.
			aniController.state.SetAnimation(0, value?"Start":"End", false);
		}
		else
		{
			if(value)
			{
				CombatFieldInfo.instance.AddBlocker(blockSize);
			}
			else
			{
				CombatFieldInfo.instance.RemoveBlocker(blockSize);
			}
		}
	}

	public void SetIsLock(bool value)
	{
		isLockedBlock = value;
	}

	public void SetLocked()
	{
		isLockedBlock = true;

		// Instantiated through PhotonNetwork at lockerPos so the locker exists for every player in
		// the room, then initialised on all clients by the InitObject RPC before this blocker is
		// handed to its ActiveObject_Locker component.
		GameObject newObject = PhotonNetwork.Instantiate(lockerResPath, lockerPos.transform.position, Quaternion.identity, 0);
		ActiveObject_Base locker = newObject.GetComponent<ActiveObject_Base>();
		locker.photonView.RPC("InitObject", PhotonTargets.All);
		locker.GetComponent<ActiveObject_Locker>().SetBlocker(this);
	}

	void Blocker_aniController_state_Complete(TrackEntry trackEntry)
	{
		aniController.state.Complete -= Blocker_aniController_state_Complete;
		// Only End completing triggers the removal, and it goes through SetBlockerActive without
		// force, so if the blocker was locked meanwhile the area stays.
		if(trackEntry.animation.name == "End")
		{
			SetBlockerActive(false, false);
		}
	}

	void Blocker_aniController_state_Event(TrackEntry trackEntry, Spine.Event e)
	{
		if(e.Data.Name == "AddBlocker")
		{
			CombatFieldInfo.instance.AddBlocker(blockSize);
		}
		else if(e.Data.Name == "RemoveBlocker")
		{
			CombatFieldInfo.instance.RemoveBlocker(blockSize);
		}
		else if(e.Data.Name == "PlayAnimation")
		{
			// The event string picks the fence motion: either Start name closes the fence by
			// growing the bars, either End name opens it, and other strings do nothing here.
			if(transform.GetComponentInChildren<SceneObject_FenceBlocker_Anim>())
			{
				if(e.String=="Blocker_IronFence_Type1_Start" || e.String == "Blocker_IronFence_Type2_Start")
				{
					transform.GetComponentInChildren<SceneObject_FenceBlocker_Anim>().PlayCloseAnim();
				}
				else if(e.String=="Blocker_IronFence_Type1_End" || e.String == "Blocker_IronFence_Type2_End")
				{
					transform.GetComponentInChildren<SceneObject_FenceBlocker_Anim>().PlayOpenAnim();
				}
			}
			// Independently of the fence, a child legacy Animation component plays the clip named
			// by the same event string; GetComponentInChildren also searches this object itself.
			if(transform.GetComponentInChildren<UnityEngine.Animation>())
			{
				transform.GetComponentInChildren<UnityEngine.Animation>().Play(e.String);
			}
		}
	}

	void OnDrawGizmos()
	{
		// Recomputed before drawing so inspector edits to blockSize show at once.
		blockSize.ReCalculateBox();
		MathLibUtils.DrawBox(ref blockSize.bodyBox, Color.green);
	}
}
