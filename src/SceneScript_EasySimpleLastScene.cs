/*
 * Final-room cutscene: when allowed by the base call budget and only if a main player exists, it
 * hides the UI, disables input, walks the player to tarPosition, then plays a timed sequence of
 * king speech bubbles and animations. If the shield equip type is still locked, it adds an extra
 * line and two more talk loops, unlocks the shield and saves user data. It ends by sending
 * OnGameFinished to all clients through an RPC.
 */
using UnityEngine;
using System.Collections;

public class SceneScript_EasySimpleLastScene : BaseSceneScript
{
	public Transform tarPosition;

	public ActiveObject_EasyFinalRoomKing king;

	protected override void OnDoStartSceneScript()
	{
		base.OnDoStartSceneScript();

		if(CombatFieldInfo.instance.mainPlayer != null)
		{
			StartCoroutine(DoPlayerMove());
		}
	}

	private IEnumerator DoPlayerMove()
	{
		yield return new WaitForEndOfFrame();

		// UI and input are taken away for the whole scene and not restored here; the scene ends
		// with the game-finished RPC.
		UIManager.instance.ShowUI_NULL();
		PlayerInput.DisableInput();

		// z is set to y, matching the walking loop below, which keeps the player's z equal to y at
		// every step.
		Vector3 tarPos = new Vector3(tarPosition.position.x, tarPosition.position.y, tarPosition.position.y);
		Vector3 startPos = CombatFieldInfo.instance.mainPlayer.position;
		Vector3 moveDir = tarPos - CombatFieldInfo.instance.mainPlayer.position;

		CombatFieldInfo.instance.mainPlayer.roleMovement.UpdateFacing(moveDir, false);
		CombatFieldInfo.instance.mainPlayer.modelManager.aniManager.PlayAnimationByName(0, 
		                                                                                CombatFieldInfo.instance.mainPlayer.modelManager.aniManager.animRun, 
		                                                                                true, 
		                                                                                true);

		// Walk time is distance over moveSpeed: 6 units at speed 3 gives 2 seconds, spent moving
		// moveSpeed times deltaTime each frame along the normalized direction.
		float time = moveDir.magnitude / CombatFieldInfo.instance.mainPlayer.moveSpeed;
		float totalTime = time;
		moveDir = moveDir.normalized;

		while(time > 0)
		{
			Vector3 tempPos = CombatFieldInfo.instance.mainPlayer.position;
			tempPos += moveDir * CombatFieldInfo.instance.mainPlayer.moveSpeed * TimeManager.deltaTime;
			tempPos.z = tempPos.y;
			CombatFieldInfo.instance.mainPlayer.position = tempPos;

			time -= TimeManager.deltaTime;
			yield return null;
		}

		CombatFieldInfo.instance.mainPlayer.modelManager.aniManager.PlayAnimationByName(0, 
		                                                                                CombatFieldInfo.instance.mainPlayer.modelManager.aniManager.animIdle, 
		                                                                                true, 
		                                                                                true);
		CombatFieldInfo.instance.mainPlayer.roleStateMachine.ChangeState(CombatFieldInfo.instance.mainPlayer.roleStateMachine.idleState);
		// The last frame's step can pass the target, so the player is snapped to it exactly after
		// the walk.
		CombatFieldInfo.instance.mainPlayer.position = new Vector3(tarPos.x, tarPos.y, tarPos.y);

		// Read before the unlock below, so it reflects the state at the start of the scene and
		// drives both the longer animation queue and the extra dialogue.
		bool isLockedShield = RuntimeDataManager.equipData.GetEquipTypeLocked(EnumDefine.ENUM_EquipType.E_Weapon_Shield);
		UIManager.instance.combatfieldPanel.bubbleConversationManager.AddBubbleForRole(king, 
			StaticDataManager.languageLib.GetLanaguage("uiText_finalRoomText1_King"),600, 2f);
		// One set plus four queued repeats play the shuohua clip five times, or seven with the
		// shield locked, before idle loops.
		king.modelManager.aniController.state.SetAnimation(0, "shuohua", false);
		king.modelManager.aniController.state.AddAnimation(0, "shuohua", false, 0f);
		king.modelManager.aniController.state.AddAnimation(0, "shuohua", false, 0f);
		king.modelManager.aniController.state.AddAnimation(0, "shuohua", false, 0f);
		king.modelManager.aniController.state.AddAnimation(0, "shuohua", false, 0f);
		if(isLockedShield)
		{
			king.modelManager.aniController.state.AddAnimation(0, "shuohua", false, 0f);
			king.modelManager.aniController.state.AddAnimation(0, "shuohua", false, 0f);
		}
		king.modelManager.aniController.state.AddAnimation(0, "idle", true, 0f);

		// Two back-to-back 2-second waits give 4 seconds before the second line; each wait
		// subtracts TimeManager.deltaTime per frame.
		time = 2f;
		while(time > 0)
		{
			time -= TimeManager.deltaTime;
			yield return null;
		}

		time = 2f;
		while(time > 0)
		{
			time -= TimeManager.deltaTime;
			yield return null;
		}

		UIManager.instance.combatfieldPanel.bubbleConversationManager.AddBubbleForRole(king, 
		                                                                               StaticDataManager.languageLib.GetLanaguage("uiText_finalRoomText2_King"), 600, 4f);

		time = 5f;
		while(time > 0)
		{
			time -= TimeManager.deltaTime;
			yield return null;
		}

		// With the shield locked, this shows the third line, unlocks the shield equip type, saves
		// user data with the third flag set and waits 3 more seconds. Time after arrival is 4 + 5
		// + 1.5 = 10.5 seconds, or 13.5 with this branch.
		if(isLockedShield)
		{
			UIManager.instance.combatfieldPanel.bubbleConversationManager.AddBubbleForRole(king, 
			                                                                               StaticDataManager.languageLib.GetLanaguage("uiText_finalRoomText3_King"),500, 2f);
			RuntimeDataManager.equipData.UnlockEquipType(EnumDefine.ENUM_EquipType.E_Weapon_Shield);
			RuntimeDataManager.UpdateUserData(false, false, true, false, false, false, false, false);

			time = 3f;
			while(time > 0)
			{
				time -= TimeManager.deltaTime;
				yield return null;
			}
		}

		time = 1.5f;
		while(time > 0)
		{
			time -= TimeManager.deltaTime;
			yield return null;
		}

		// Sent to PhotonTargets.All, so every client, this one included, runs OnGameFinished.
		MultiPlay_Logic.instance.photonView.RPC("OnGameFinished", PhotonTargets.All);
	}
}
