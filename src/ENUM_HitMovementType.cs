/*
 * Lists four hit movement types in the EnumDefine namespace.
 */
namespace EnumDefine
{
	public enum ENUM_HitMovementType
	{
		E_BothPositive,
		E_BothNegative,
		E_SideDepart,
		E_SideGather
	}
}
