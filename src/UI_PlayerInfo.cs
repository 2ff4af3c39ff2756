/*
 * Binds to one player's attribute and player events, and rewrites the matching bar or text
 * whenever one fires. Every value is drawn once when the player is bound. Dispose has to undo the
 * subscriptions before another player is bound, and InitPlayerInfo calls it first. Only the loot
 * hint is timed: it shows for two seconds and is hidden by the per-frame UpdatePlayerInfo.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// HUD panel of one player: HP, MP, gold, soul, keys, protection and potions, following the
/// player's events, and a short hint of the last loot picked up.
/// </summary>
public class UI_PlayerInfo : MonoBehaviour
{
    [System.NonSerialized]
    public CombatRole_Player ownerPlayer;

    public Image hpBar;
    public Text hpText;
    public Image mpBar;
    public Text goldText;
    public Text soulText;
    public Text keyText;
    public Text protectionText;
    public Text hpBottleText;
    public GameObject lootHintGO;
    public Image lootHintIcon;
    public Text lootHintText;

    float lootHintEndTime;
    /// <summary>
    /// The attribute object subscribed at bind time, kept so that Dispose unsubscribes from that
    /// same object.
    /// </summary>
    Attribution attr;

    public void InitPlayerInfo(CombatRole_Player player)
    {
        // Unsubscribes from any earlier player first, so one panel never follows two players.
        Dispose();
        ownerPlayer = player;
        attr = player.roleAttr;
        attr.Event_OnHPChanged += OnHPChanged;
        attr.Event_OnMPChanged += OnMPChanged;
        player.Event_CombatRolePlayer_OnAdjustKey += OnKey;
        player.Event_CombatRolePlayer_OnAdjustGold += OnGold;
        player.Event_CombatRolePlayer_OnAdjustSoul += OnSoul;
        player.Event_CombatRolePlayer_OnAdjustProtection += OnProtection;
        player.Event_CombatRolePlayer_OnAdjustHPBottle += OnHPBottle;
        lootHintGO.SetActive(false);
        // The events report only changes, so every value is drawn once here.
        OnHPChanged(attr.curHP, attr.curMaxHP);
        OnMPChanged(attr.curMP, attr.maxMP);
        OnKey(player, player.key);
        OnGold(player, player.gold);
        OnSoul(player, player.soul);
        OnProtection(player, player.curProtection);
        OnHPBottle(player, player.curHPBottle, player.maxHPBottle);
    }

    void OnHPChanged(float cur, float max)
    {
        hpBar.fillAmount = cur / max;
        // CeilToInt shows a partial point as a whole one; 12.3 of 100 reads 13/100.
        hpText.text = Mathf.CeilToInt(cur) + "/" + Mathf.CeilToInt(max);
    }

    void OnMPChanged(int cur, int max)
    {
        // An MP maximum of 0 draws an empty bar instead of dividing by zero.
        mpBar.fillAmount = max > 0 ? (float)cur / max : 0f;
    }

    void OnKey(CombatRole_Player role, int value) { keyText.text = value.ToString(); }
    void OnGold(CombatRole_Player role, int value) { goldText.text = value.ToString(); }
    void OnSoul(CombatRole_Player role, int value) { soulText.text = value.ToString(); }
    void OnProtection(CombatRole_Player role, int value) { protectionText.text = value.ToString(); }
    void OnHPBottle(CombatRole_Player role, int cur, int max) { hpBottleText.text = cur + "/" + max; }

    // Called every frame by UI_CombatField; the values follow the events.
    public void UpdatePlayerInfo()
    {
        // The hint hides on the first frame after its end time.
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
        // A new pickup replaces the shown item and restarts the two-second timer.
        lootHintEndTime = Time.time + 2f;
    }

    public void Dispose()
    {
        // With no player bound there is nothing to undo, so Dispose can be called more than once.
        if (ownerPlayer != null)
        {
            attr.Event_OnHPChanged -= OnHPChanged;
            attr.Event_OnMPChanged -= OnMPChanged;
            ownerPlayer.Event_CombatRolePlayer_OnAdjustKey -= OnKey;
            ownerPlayer.Event_CombatRolePlayer_OnAdjustGold -= OnGold;
            ownerPlayer.Event_CombatRolePlayer_OnAdjustSoul -= OnSoul;
            ownerPlayer.Event_CombatRolePlayer_OnAdjustProtection -= OnProtection;
            ownerPlayer.Event_CombatRolePlayer_OnAdjustHPBottle -= OnHPBottle;
        }
        ownerPlayer = null;
    }
}
