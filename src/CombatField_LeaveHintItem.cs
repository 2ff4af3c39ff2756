/*
 * Shows exactly one hint icon over an exit, either the icon for a leave direction or the treasure
 * icon, with every other icon hidden.
 */
using UnityEngine;

public class CombatField_LeaveHintItem : MonoBehaviour
{
	// One icon per CombatField_ZoneItem_Leave.ENUM_LeaveDir, in enum order.
	public GameObject[] directionIconList;
	public GameObject treasureIcon;

	public void ShowDirectionIcon(CombatField_ZoneItem_Leave.ENUM_LeaveDir dir)
	{
		// Icon i matches enum value i, so directionIconList needs an entry for every direction
		// passed in.
		for(int i = 0; i < directionIconList.Length; ++i)
			directionIconList[i].SetActive(i == (int)dir);
		treasureIcon.SetActive(false);
	}

	public void ShowTreasureIcon()
	{
		for(int i = 0; i < directionIconList.Length; ++i)
			directionIconList[i].SetActive(false);
		treasureIcon.SetActive(true);
	}
}
