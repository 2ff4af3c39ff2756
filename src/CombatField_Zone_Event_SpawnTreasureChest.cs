using UnityEngine;

public class CombatField_Zone_Event_SpawnTreasureChest : CombatField_Zone_Event
{
    public string resPath;
    public Transform spawnPos;

    public override void InitSceneEvent(CombatField_Zones zone)
    {
        base.InitSceneEvent(zone);
        eventName = "Spawn Treasure Chest";
        eventType = ENUM_ZoneEventType.E_SpawnTreasureChest;
    }

    /// <summary>
    /// Spawns a networked chest at spawnPos; InitObject runs on all clients and opens it for use.
    /// </summary>
    public override void ExecuteEvent()
    {
        base.ExecuteEvent();
        GameObject newObject = PhotonNetwork.Instantiate(resPath, spawnPos.position, Quaternion.identity, 0);
        newObject.GetComponent<ActiveObject_Chest>().photonView.RPC("InitObject", PhotonTargets.All);
    }
}
