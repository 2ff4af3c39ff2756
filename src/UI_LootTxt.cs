/*
 * Pop-up loot line: sets icon and hint text, then replays the pop animation; an animation event
 * hands it back to the combat field panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_LootTxt : MonoBehaviour {

    public Image icon = null;
    public Text lootHintText = null;
    public Animator aniController = null;

    public void UpdateLootData(StaticData_LootItem lootData)
    {
        UIUtils.SetImageLootIcon(icon, lootData, 72f, 2);
        lootHintText.text = lootData.itemLootHint;
        // Normalized time 0 restarts the clip when the object is reused.
        aniController.Play("UI_DamageTxt_Pop_Normal", 0, 0);
    }

    public void OnAniCallback_RecycleSelf()
    {
        UIManager.instance.combatfieldPanel.OnRecycleLootTxt(this);
    }

    
}
