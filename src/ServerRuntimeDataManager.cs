/*
 * Holds a second set of runtime data objects in static fields, apart from RuntimeDataManager.
 * ResetServerRuntimeDataManager creates only those still null, so objects that already exist keep
 * their contents across calls.
 */
using UnityEngine;

public class ServerRuntimeDataManager {

    public static RuntimeData_WorldData worldData = null;
    public static RuntimeData_Equipments equipData;
    public static RuntimeData_Pet petData;
    public static RuntimeData_ResourceItem resouceItemData;
    public static RuntimeData_Talent talentData;
    public static RuntimeData_Passive passiveData;
    public static RuntimeData_Achievement achievementData;
    public static RuntimeData_AttrPassive attrPassiveData;

    public static bool isGetFromServer = false;

    public static void ResetServerRuntimeDataManager()
    {
        if (worldData == null)
        {
            worldData = new RuntimeData_WorldData();
            // The soul bytes are set here because RuntimeData_WorldData.ResetData reads
            // curMainPlayerSoul before writing it.
            worldData.curMainPlayerSoul_bytes = MemHelper.GetBytes(0, AttributeItem._byteXor);
        }

        if (equipData == null)
        {
            equipData = new RuntimeData_Equipments();
        }

        if (petData == null) {
            petData = new RuntimeData_Pet();
        }

        if (resouceItemData == null) {
            resouceItemData = new RuntimeData_ResourceItem();
        }

        if (talentData == null) {
            talentData = new RuntimeData_Talent();
        }

        if (passiveData == null) {
            passiveData = new RuntimeData_Passive();
        }

        if (achievementData == null)
        {
            achievementData = new RuntimeData_Achievement();
        }

        if (attrPassiveData == null) {
            attrPassiveData = new RuntimeData_AttrPassive();
        }
    }
}
