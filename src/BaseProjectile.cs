using System.Collections.Generic;
using UnityEngine;

public class BaseProjectile : Photon.MonoBehaviour
{
	public BaseProjectile_ModelManager modelManager;
	[System.NonSerialized]
	public CombatRole roleOwner;
	public StaticData_ProjectileItem projData;
	public EnumDefine.ENUM_TeamType teamType;
	public float baseATK;
	public float critBonus;
	public bool isCrit;
	public bool isCritEffect;
	public bool isMovingRight;
	public Vector2 targetPos;
	public float curLife;
	public string param = string.Empty;
	public List<CombatRole> hitRoles = new List<CombatRole>();
	public List<CombatRole> hasHitRoles = new List<CombatRole>();

	public void ShowTargetPosMark(float size)
	{
		throw new System.NotImplementedException();
	}
	public void ShowTargetPosMark(float width, float height)
	{
		throw new System.NotImplementedException();
	}
	public void HideTargetPosMark()
	{
		throw new System.NotImplementedException();
	}
	public void OnProjectileHitRoles(float skillAdjust)
	{
		throw new System.NotImplementedException();
	}
	public void OnProjectileEnd()
	{
		throw new System.NotImplementedException();
	}
	public void Dispose()
	{
		throw new System.NotImplementedException();
	}
}
