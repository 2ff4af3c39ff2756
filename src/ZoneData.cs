using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ZoneData
{
	public enum EnumZoneType
	{
		E_Normal,
		E_Boss,
	}

	public List<CombatField_ZoneItem_Leave> leaveZoneList = new List<CombatField_ZoneItem_Leave>();
	// Arrival points, indexed by entranceIdx / selfEntranceIdx.
	public List<Transform> entranceList = new List<Transform>();
	// Walkable rects, relative to the zone; none means no limit.
	public List<Rect> activeRangeList = new List<Rect>();
}
