/*
 * Base class for every fighting role. InitRole builds the attribute, status, movement, equipment,
 * passive, buff and AI parts from static data and starts the state machine in idle; Update then
 * ticks state, buffs and AI. The PunRPC methods let every client apply the same setup, equipment,
 * attribute, buff and damage changes to its own copy. TakeDamage is where hits and heals change
 * HP: it handles blocks, shows numbers and ends in OnRoleDie, whose Event_OnDie informs listeners
 * such as zone spawning. DisposeRole takes the role off the field and destroys its networked
 * object.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombatRole : RoleObject
{
	public delegate void Delegate_CombatRole_OnDie(CombatRole role, Vector2 hitDir);
	/// <summary>
	/// This event is raised from OnRoleDie, after isDie is set and the die state is entered.
	/// </summary>
	public event Delegate_CombatRole_OnDie Event_OnDie;

	public int roleId;
	public int aiId;
	public int attrId;
	public int missionId;
	public int actorId;
	public string roleName = string.Empty;
	public float baseSpeed;
	public bool isDie;
	public Vector2 curMoveDir;
	public StaticData_RoleItem roleData;

	public Attribution roleAttr;
	public RoleStatus roleStatus;
	public RoleStateMachine roleStateMachine;
	public RoleMovement roleMovement;
	public RoleEquipmentManager equipManager;
	public RolePassiveManager passiveManager;
	public RoleBuffManager buffManager;
	public RoleAIManager aiManager;

	public List<CombatRole> petList = new List<CombatRole>();
	public List<CombatRole> hitRoles = new List<CombatRole>();

	protected bool _isCleanDamage;
	/// <summary>
	/// This is the frame in which _isCleanDamage was set; isCleanDamage reads true only during that
	/// same frame.
	/// </summary>
	protected int _cleanDamageFrame;
	protected bool _isBlockState;

	public virtual float atk
	{
		// The sum of atkBase and the equipment's baseATK is scaled by 1 + atkPer: a base of 10, 5
		// from equipment and 0.2 give 15 × 1.2 = 18.
		get { return (roleAttr.atkBase.current + equipManager.baseATK) * (1f + roleAttr.atkPer.current); }
	}

	public float moveSpeed
	{
		// The multiplier is floored at zero, so a modifier of -1.5 on a base of 4 gives 0 rather
		// than a negative speed.
		get { return baseSpeed * Mathf.Max(0f, 1f + roleAttr.moveSpeed.current); }
	}

	public Vector3 position
	{
		get { return transform.position; }
		// Writes go through the virtual SetPosition, so subclasses decide how the role is moved.
		set { SetPosition(value); }
	}

	public Vector2 positionV2
	{
		get { return new Vector2(transform.position.x, transform.position.y); }
	}

	public float x
	{
		get { return transform.position.x; }
	}

	public float y
	{
		get { return transform.position.y; }
	}

	public bool isCleanDamage
	{
		get { return _isCleanDamage && _cleanDamageFrame == Time.frameCount; }
	}

	public bool isBlockState
	{
		get { return _isBlockState; }
	}

	public CombatRole aiTargetRole
	{
		get { return aiManager == null ? null : aiManager.targetRole; }
	}

	// A hit does not count on a role that cannot be hit now (evading, invincible), as with a block, a miss or a shield.
	public bool isBeHitCount()
	{
		return !roleStatus.canBeHit.curStatus;
	}

	public bool isBlockHit(Vector2 hitDir)
	{
		// Only hits from the front are blocked. Facing right, a hit travelling left (hitDir.x < 0)
		// is blocked and one from behind is not; a hitDir.x of zero is never blocked.
		return isBlockState && (roleMovement.facingRight ? hitDir.x < 0f : hitDir.x > 0f);
	}

	public virtual void InitRole(int roleId, int aiId, int attrId, EnumDefine.ENUM_TeamType team, int mId)
	{
		this.roleId = roleId;
		this.aiId = aiId;
		this.attrId = attrId;
		teamType = team;
		missionId = mId;
		isDie = false;
		// Missing role data leaves the name as it was, and missing attr data leaves baseSpeed
		// unchanged.
		roleData = StaticDataManager.roleLib.GetRoleItemById(roleId);
		if (roleData != null)
			roleName = roleData.roleName;
		StaticData_RoleAttrItem attrData = StaticDataManager.roleAttrLib.GetAttrItemById(attrId);
		if (attrData != null)
			baseSpeed = attrData.moveSpeed * (team == EnumDefine.ENUM_TeamType.E_Enemy ? Config.ATTRADJUST_SPD : 1f);
		roleAttr = new Attribution(this, attrData);
		roleStatus = new RoleStatus();
		roleMovement = new RoleMovement(this);
		equipManager = new RoleEquipmentManager(this);
		passiveManager = new RolePassiveManager(this);
		buffManager = new RoleBuffManager(this);
		aiManager = new RoleAIManager(this, StaticDataManager.roleAILib.GetRoleAIById(aiId));
		modelManager.SetOwner(this);
		// The state machine is built last, and Update does nothing until it exists.
		roleStateMachine = new RoleStateMachine(this);
		roleStateMachine.ChangeState(roleStateMachine.idleState);
	}

	[PunRPC]
	public virtual void InitRoleNetwork(string roleName, int aId, int rId, int aiId, int attrId, int team, int mId, float curHP, int curHPCount, int curMP, int curRage)
	{
		// The full local setup runs first; then the name and the current HP, HP count, MP and rage
		// are overwritten with the sender's values so this copy matches.
		InitRole(rId, aiId, attrId, (EnumDefine.ENUM_TeamType)team, mId);
		actorId = aId;
		this.roleName = roleName;
		roleAttr.SetCurHP(curHP);
		roleAttr.curHPCount = curHPCount;
		roleAttr.SetCurMP(curMP);
		roleAttr.SetCurRage(curRage);
	}

	protected virtual void SetPosition(Vector3 value)
	{
		transform.position = value;
	}

	protected virtual void Update()
	{
		if (roleStateMachine == null)
			return;
		float dt = TimeManager.deltaTime;
		roleStateMachine.UpdateStateMachine(dt);
		buffManager.UpdateBuff(dt);
		// AI runs only while isAIWorking is set and the role is alive; zone spawning sets the flag
		// for roles from plain spawners.
		if (aiManager != null && aiManager.isAIWorking && !isDie)
			aiManager.UpdateAI(dt);
	}

	public void OnUpdateMoveDir(Vector2 dir)
	{
		curMoveDir = dir;
	}

	public virtual void OnGetActionOrder(string aName, bool isKeyDown)
	{
		// Action input is ignored while canAttack is off.
		if (roleStatus.canAttack.curStatus)
			roleStateMachine.ExecuteActionState(aName, isKeyDown);
	}

	protected virtual void AddNewSkill(StaticData_SkillItem skillData, float lastSkillTime)
	{
		roleStateMachine.SetActionState(skillData.actionName, skillData, lastSkillTime);
	}

	[PunRPC]
	public void OnEquipWpnNetwork(int equipId, string enchant, float lastSkillTime)
	{
		StaticData_SkillItem skill = equipManager.EquipWeapon(equipId, enchant);
		// ACTION1 is set with no skill and the given lastSkillTime before the new weapon's skill,
		// if it has one, is added.
		roleStateMachine.SetActionState(Config.ACTION_ACTION1, null, lastSkillTime);
		if (skill != null)
			AddNewSkill(skill, lastSkillTime);
	}

	[PunRPC]
	public void OnEquipArmorNetwork(int equipId, string enchant, float lastSkillTime)
	{
		StaticData_SkillItem skill = equipManager.EquipArmor(equipId, enchant);
		if (skill != null)
			AddNewSkill(skill, lastSkillTime);
		CombatRole_Player player = this as CombatRole_Player;
		// For player roles, hair is applied again after every armor change.
		if (player != null)
			modelManager.SetHairStyle(player.hairId, player.hairColor);
	}

	[PunRPC]
	public void AdjustAttrNetwork(EnumDefine.ENUM_CombatFieldAttrType type, float value, EnumDefine.ENUM_AttrChangeSource src)
	{
		roleAttr.AdjustAttr(type, value);
	}

	[PunRPC]
	public void AddMPNetwork(int value)
	{
		roleAttr.AdjustMP(value);
	}

	[PunRPC]
	public void AddRageNetwork(int value)
	{
		roleAttr.AdjustRage(value);
	}

	[PunRPC]
	public void AddBuffNetwork(int buffId, int value)
	{
		buffManager.AddBuff(buffId, value);
	}

	[PunRPC]
	public void RemoveBuffByIdNetwork(int buffId)
	{
		buffManager.RemoveBuffById(buffId);
	}

	[PunRPC]
	public void AddModelHitImpactEffect(string resPath)
	{
		modelManager.AddHitImpactEffect(resPath);
	}

	[PunRPC]
	public void ExecuteAnyAnimActionStateNetwork(string anim, string param = "")
	{
		roleStateMachine.ExecuteAnyAnimActionState(anim, param);
	}

	[PunRPC]
	public void TakeDamageNetwork(float value, DMGResult.Enum_DMG_HitType hitType, DMGResult.ENUM_DMG_Type dmgType, Vector2 hitDir, bool isTriggerBehit)
	{
		TakeDamage(value, hitType, dmgType, hitDir, isTriggerBehit);
	}

	[PunRPC]
	public void ProjectileTakeDamageHitFlyNetwork(int projViewID, float damageValue, DMGResult.Enum_DMG_HitType hitType, DMGResult.ENUM_DMG_Type dmgType, float startSpeed, Vector2 moveDir)
	{
		// A hit that lands throws the role along moveDir for as long as startSpeed keeps it up.
		bool isBlock = isBlockHit(moveDir);
		// Blocking is judged before TakeDamage, which can switch the role into its be-hit state.
		// damageValue arrives as a positive amount and is negated into damage.
		TakeDamage(-damageValue, hitType, dmgType, moveDir, true);
		// There is no knockback for a dead, blocking or unhittable role, for a miss, or when
		// startSpeed is zero or less.
		if (isDie || isBlock || hitType == DMGResult.Enum_DMG_HitType.E_Miss || startSpeed <= 0f || !roleStatus.canBeHit.curStatus)
			return;
		// Duration and distance both scale with startSpeed: a speed of 30 gives 2 seconds and an
		// offset of moveDir × 1.
		float time = startSpeed / 15f;
		roleMovement.TweenTo(moveDir * time * 0.5f, time, TweenLiteDesc.EaseType.easeOutCirc);
	}

	// A negative value is damage, a positive one heals.
	public virtual void TakeDamage(float value, DMGResult.Enum_DMG_HitType hitType, DMGResult.ENUM_DMG_Type dmgType, Vector2 hitDir, bool isTriggerBehit = true, bool showDamageTxt = true, bool showHealEffect = true)
	{
		// Dead roles ignore both damage and heals. Damage, but not healing, is also dropped while
		// canTakeDamage or canBeHit is off.
		if (isDie)
			return;
		if (value < 0f && (!roleStatus.canTakeDamage.curStatus || !roleStatus.canBeHit.curStatus))
			return;
		// A frontal hit in block state becomes a zero-value E_Block hit, so no HP is lost and no
		// number is shown.
		if (value < 0f && isBlockHit(hitDir))
		{
			value = 0f;
			hitType = DMGResult.Enum_DMG_HitType.E_Block;
		}
		roleAttr.AdjustHP(value, false);
		// The rounded-up magnitude is shown: -12.3 gives CeilToInt -12, shown as 12, and a heal of
		// 4.2 gives 5.
		if (showDamageTxt && value != 0f)
			UIManager.instance.combatfieldPanel.SpawnDamageTxtAtPos(string.Empty + Mathf.Abs(Mathf.CeilToInt(value)), hitType == DMGResult.Enum_DMG_HitType.E_Crit, dmgType, modelManager.topPoint.position, value < 0f);
		// HP at or below zero after the change kills the role. Otherwise only real damage with
		// isTriggerBehit set puts the role in the be-hit state.
		if (roleAttr.curHP <= 0f)
			OnRoleDie(hitDir);
		else if (value < 0f && isTriggerBehit)
			roleStateMachine.ChangeState(roleStateMachine.beHitState);
	}

	public void OnRoleDie(Vector2 hitDir)
	{
		// isDie is set first, so later TakeDamage calls return at once.
		isDie = true;
		curMoveDir = Vector2.zero;
		roleStateMachine.ChangeState(roleStateMachine.dieState);
		if (Event_OnDie != null)
			Event_OnDie(this, hitDir);
	}

	public virtual void OnRoleDieFinished()
	{
		DisposeRole();
	}

	public virtual void OnHitRoles(List<CombatRole> hRoles, float skillAdjust)
	{
		// Passives see the hit list first; afterwards, every hit role that is now dead counts as a
		// kill.
		passiveManager.OnHitRoles(hRoles);
		for (int i = 0; i < hRoles.Count; i++)
		{
			if (hRoles[i] != null && hRoles[i].isDie)
				OnKillRole(hRoles[i]);
		}
	}

	// A role that kills the main player counts once more in the monster library's "killed by".
	public virtual void OnKillRole(CombatRole role)
	{
		if (role == CombatFieldInfo.instance.mainPlayer)
			RuntimeDataManager.combatFieldData.OnPlayerBeKilledByRole(roleId);
	}

	public void DisposeRole()
	{
		// AI is stopped and the role leaves CombatFieldInfo's list before its network object is
		// destroyed.
		if (aiManager != null)
			aiManager.isAIWorking = false;
		if (CombatFieldInfo.instance != null)
			CombatFieldInfo.instance.RemoveRole(this);
		PhotonNetwork.Destroy(gameObject);
	}
}
