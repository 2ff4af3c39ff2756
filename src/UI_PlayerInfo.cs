using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// HUD panel of one player: HP, gold, soul, keys, and a short hint of the last loot picked up.
/// </summary>
public class UI_PlayerInfo : MonoBehaviour
{
    [System.NonSerialized]
    public CombatRole_Player ownerPlayer;

    public Image hpBar;
    public Text hpText;
    public Text goldText;
    public Text soulText;
    public Text keyText;
    public GameObject lootHintGO;
    public Image lootHintIcon;
    public Text lootHintText;

    float lootHintEndTime;

    public void InitPlayerInfo(CombatRole_Player player)
    {
        ownerPlayer = player;
        lootHintGO.SetActive(false);
        UpdatePlayerInfo();
    }

    public void UpdatePlayerInfo()
    {
        if (ownerPlayer == null)
        {
            return;
        }
        hpBar.fillAmount = ownerPlayer.roleAttr.curHP / ownerPlayer.roleAttr.curMaxHP;
        hpText.text = Mathf.CeilToInt(ownerPlayer.roleAttr.curHP) + "/" + Mathf.CeilToInt(ownerPlayer.roleAttr.curMaxHP);
        goldText.text = ownerPlayer.gold.ToString();
        soulText.text = ownerPlayer.soul.ToString();
        keyText.text = ownerPlayer.key.ToString();
        if (lootHintGO.activeSelf && Time.time > lootHintEndTime)
        {
            lootHintGO.SetActive(false);
        }
    }

    public void AddLootHint(StaticData_LootItem lootData)
    {
        lootHintGO.SetActive(true);
        lootHintText.text = lootData.itemName;
        UIUtils.SetImageLootIcon(lootHintIcon, lootData, 64f);
        lootHintEndTime = Time.time + 2f;
    }

    public void Dispose()
    {
        ownerPlayer = null;
    }
}
