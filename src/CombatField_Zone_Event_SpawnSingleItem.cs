using UnityEngine;

public class CombatField_Zone_Event_SpawnSingleItem : CombatField_Zone_Event
{
    public string resPath;
    public Transform spawnPos;
    public int itemId;
    public string param = string.Empty;

    public override void InitSceneEvent(CombatField_Zones zone)
    {
        base.InitSceneEvent(zone);
        eventName = "Spawn Single Item";
        eventType = ENUM_ZoneEventType.E_SpawnSingleItem;
    }

    /// <summary>
    /// Spawns a networked item at spawnPos, then gives it the loot item and its param (the enchant
    /// of equipment) on this client.
    /// </summary>
    public override void ExecuteEvent()
    {
        base.ExecuteEvent();
        GameObject newObject = PhotonNetwork.Instantiate(resPath, spawnPos.position, Quaternion.identity, 0);
        ActiveObject_SingleItem item = newObject.GetComponent<ActiveObject_SingleItem>();
        item.photonView.RPC("InitObject", PhotonTargets.All);
        item.itemData = StaticDataManager.lootItemLib.GetLootItemById(itemId);
        item.param = param;
    }
}
