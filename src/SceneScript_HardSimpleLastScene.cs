/*
 * Alternate final-room cutscene with the princess: the same gating and walk to tarPosition as the
 * easy scene, then three speech bubbles with talk and qinwen animations on the princess, and fixed
 * waits before OnGameFinished is sent to every client. It leaves the equipment data unchanged.
 */
using UnityEngine;
using System.Collections;

public class SceneScript_HardSimpleLastScene : BaseSceneScript
{
	public Transform tarPosition;
	
	public ActiveObject_EasyFinalRoomKing princess;
	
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
		
		UIManager.instance.ShowUI_NULL();
		PlayerInput.DisableInput();
		
		// As in the easy scene, z mirrors y for the target and for each walking step below.
		Vector3 tarPos = new Vector3(tarPosition.position.x, tarPosition.position.y, tarPosition.position.y);
		Vector3 startPos = CombatFieldInfo.instance.mainPlayer.position;
		Vector3 moveDir = tarPos - CombatFieldInfo.instance.mainPlayer.position;
		
		CombatFieldInfo.instance.mainPlayer.roleMovement.UpdateFacing(moveDir, false);
		CombatFieldInfo.instance.mainPlayer.modelManager.aniManager.PlayAnimationByName(0, 
		                                                                                CombatFieldInfo.instance.mainPlayer.modelManager.aniManager.animRun, 
		                                                                                true, 
		                                                                                true);
		
		// Walk time is distance divided by moveSpeed; 4.5 units at speed 3 take 1.5 seconds of
		// TimeManager time.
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
		// Snaps to the exact target, since the last frame's step can pass it.
		CombatFieldInfo.instance.mainPlayer.position = new Vector3(tarPos.x, tarPos.y, tarPos.y);
		
		bool isLockedShield = RuntimeDataManager.equipData.GetEquipTypeLocked(EnumDefine.ENUM_EquipType.E_Weapon_Shield);
		UIManager.instance.combatfieldPanel.bubbleConversationManager.AddBubbleForRole(princess, 
		                                                                               StaticDataManager.languageLib.GetLanaguage("uiText_finalRoomText1_Princess"), 500, 2f);
		// One set plus two queued repeats play shuohua three times, then idle loops.
		princess.modelManager.aniController.state.SetAnimation(0, "shuohua", false);
		princess.modelManager.aniController.state.AddAnimation(0, "shuohua", false, 0f);
		princess.modelManager.aniController.state.AddAnimation(0, "shuohua", false, 0f);
		princess.modelManager.aniController.state.AddAnimation(0, "idle", true, 0f);
		
		// Waits 3 seconds, shows line two, waits 3.5 seconds, then shows line three; each
		// countdown subtracts TimeManager.deltaTime per frame.
		time = 3f;
		while(time > 0)
		{
			time -= TimeManager.deltaTime;
			yield return null;
		}
		
		UIManager.instance.combatfieldPanel.bubbleConversationManager.AddBubbleForRole(princess, 
		                                                                               StaticDataManager.languageLib.GetLanaguage("uiText_finalRoomText2_Princess"), 600, 2f);
		
		time = 3.5f;
		while(time > 0)
		{
			time -= TimeManager.deltaTime;
			yield return null;
		}
		
		UIManager.instance.combatfieldPanel.bubbleConversationManager.AddBubbleForRole(princess, 
		                                                                               StaticDataManager.languageLib.GetLanaguage("uiText_finalRoomText3_Princess"), 600, 2f);
		
		// SetAnimation replaces whatever is still queued on track 0, including any remaining
		// shuohua or the idle loop, with qinwen followed by a looping idle.
		princess.modelManager.aniController.state.SetAnimation(0, "qinwen", false);
		princess.modelManager.aniController.state.AddAnimation(0, "idle", true, 0f);
		
		time = 3f;
		while(time > 0)
		{
			time -= TimeManager.deltaTime;
			yield return null;
		}
		
		// Time after arrival is 3 + 3.5 + 3 + 1.5 = 11 seconds before the game-finished RPC.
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
