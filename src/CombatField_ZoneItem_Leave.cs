using UnityEngine;

public class CombatField_ZoneItem_Leave : MonoBehaviour
{
	public enum ENUM_LeaveType
	{
		E_NextLevel,
		E_NextZone,
	}
	public enum ENUM_LeaveDir
	{
		E_Up,
		E_Down,
		E_Left,
		E_Right,
	}
	public ENUM_LeaveType leaveType;
	public ENUM_LeaveDir leaveDir;
	// Exit area, relative to this object.
	public Rect leaveRange;
	public CombatField_LeaveHintItem treasureExitHint;

	[System.NonSerialized]
	public CombatField_Zones nextZone;
	// Entrance of nextZone where the player arrives.
	public int entranceIdx;
	// This zone's entrance next to this exit.
	public int selfEntranceIdx;

	public bool IsInZone(Vector3 pos)
	{
		float x = pos.x - transform.position.x;
		float y = pos.y - transform.position.y;
		return x >= leaveRange.xMin && x <= leaveRange.xMax && y >= leaveRange.yMin && y <= leaveRange.yMax;
	}
}
