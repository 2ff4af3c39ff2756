/*
 * Base network behaviour giving a role its team and model manager.
 */
using UnityEngine;

public class RoleObject : Photon.MonoBehaviour
{
	public EnumDefine.ENUM_TeamType teamType;
	public CombatRole_ModelManager modelManager;
}
