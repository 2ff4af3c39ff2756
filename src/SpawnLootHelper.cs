/*
 * Drops loot entries into the combat field at this object's position. Each Vector2 holds a loot
 * item id in x and an amount in y, converted with Fun.GetInt. While nextSpawn is not negative,
 * Update drops queued entries from the front of loots, one per frame, and destroys the object once
 * the list is empty. StartSpawnLoot instead drops a whole given list at once and sets nextSpawn to
 * -1 so that Update stops.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnLootHelper : MonoBehaviour
{
    /// <summary>
    /// Queue read front-first by Update; entries can be put here before the first frame.
    /// </summary>
    public List<Vector2> loots = new List<Vector2>();

    /// <summary>
    /// Starts at 0, so the very first Update already drops an entry.
    /// </summary>
    private float nextSpawn = 0;
    
    // Update is called once per frame
    void Update()
    {
        // A negative nextSpawn stops Update.
        if (this.nextSpawn >= 0)
        {
            this.nextSpawn -= TimeManager.deltaTime;
            if (this.nextSpawn <= 0)
            {
                if (this.loots.Count > 0)
                {
                    int id = Fun.GetInt(this.loots[0].x);
                    int value = Fun.GetInt(this.loots[0].y);
                    StaticData_LootItem li = StaticDataManager.lootItemLib.GetLootItemById(id);

                    // Weapons and armor get a random enchant, and their y value is not used. An unknown id drops nothing.
                    if (li == null)
                    {
                    }
                    else if (li.itemType == EnumDefine.ENUM_ItemType.E_EquipWPN || li.itemType == EnumDefine.ENUM_ItemType.E_EquipArmor)
                    {
                        // A new enchant is drawn for each equipment item.
                        string ed = StaticDataManager.equipmentEnchantLib.GetRandomEnchant();
                        CombatFieldInfo.instance.AddLootEquipment(li, this.transform.position, ed, 0);
                    }
                    else
                    {
                        CombatFieldInfo.instance.AddLoot(li, value, this.transform.position);
                    }

                    // Removed even when the id is unknown, so a bad entry cannot stall the queue.
                    this.loots.RemoveAt(0);

                    if (this.loots.Count > 0)
                    {
                        // Reset to 0 so the next frame's subtraction reaches zero or below again;
                        // three entries drop on frames 1, 2 and 3, and the object is destroyed on
                        // frame 3.
                        this.nextSpawn = 0;
                    }
                    else
                    {
                        Destroy(this.gameObject);
                    }
                }
                else
                {
                    // An empty queue when the timer runs out also destroys the object.
                    Destroy(this.gameObject);
                }
            }
        }
    }

    public void StartSpawnLoot(List<Vector2> lts)
    {
        // Clearing the queue keeps Update from dropping anything; the given list is dropped here
        // directly and never queued.
        loots.Clear();
        for (int i = 0; i < lts.Count ; i++)
        {
            int id = Fun.GetInt(lts[i].x);
            int value = Fun.GetInt(lts[i].y);
            StaticData_LootItem li = StaticDataManager.lootItemLib.GetLootItemById(id);

            if (li == null)
            {
            }
            else if (li.itemType == EnumDefine.ENUM_ItemType.E_EquipWPN || li.itemType == EnumDefine.ENUM_ItemType.E_EquipArmor)
            {
                string ed = StaticDataManager.equipmentEnchantLib.GetRandomEnchant();
                CombatFieldInfo.instance.AddLootEquipment(li, this.transform.position, ed, 0);
            }
            else
            {
                CombatFieldInfo.instance.AddLoot(li, value, this.transform.position);
            }
        }
        // -1 fails Update's non-negative check, so Update does nothing from now on.
        nextSpawn = -1;
    }
}
