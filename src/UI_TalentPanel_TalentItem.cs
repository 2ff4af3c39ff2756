/*
 * One node of the talent tree: loads its static talent record and current level, draws its name,
 * level label and icon, and holds links to its prerequisite nodes, which UI_TalentPanel fills
 * after every node is built. Clicking a node shows it in the panel's detail area.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UI_TalentPanel_TalentItem : MonoBehaviour {

    public int talentMapId;

    public Image talentIcon;

    public Text talentName;

    public Text talentLv;

    public StaticData_TalentMapItem talentMapData;

    public StaticData_TalentItem talentData;

    public int curLv;

    public bool isMax {
        get {
            // Maxed once the level reaches the talent's maximum stack.
            return this.curLv >= this.talentData.talentMaxStack;
        }
    }
    
    public List<UI_TalentPanel_TalentItem> conditionList = new List<UI_TalentPanel_TalentItem>();


    public void UpdateTalentItem(StaticData_TalentMapItem mapData) {
        this.talentMapData = mapData;
        this.talentData = StaticDataManager.talentLib.GetTalentById(this.talentMapData.talentId);
        this.talentMapId = talentMapData.talentMapId;

        this.curLv = RuntimeDataManager.talentData.GetTalentLv(this.talentMapData.talentMapId);

        this.talentName.text = this.talentData.talentName;
        // E.g. level 2 of 5 shows "2/5"; a maxed talent shows "Max".
        this.talentLv.text = this.isMax ? "Max" : ("" + this.curLv + "/" + this.talentData.talentMaxStack);

        this.talentIcon.sprite = UIUtils.GetTalentIconSprite(this.talentData.talentIcon);
        talentIcon.SetNativeSize();

        // The icon and its parent frame are drawn at half brightness until maxed.
        talentIcon.color = this.isMax ? Color.white : new Color(0.5f, 0.5f, 0.5f, 1.0f);
        talentIcon.transform.parent.GetComponent<Image>().color = this.isMax ? Color.white : new Color(0.5f, 0.5f, 0.5f, 1.0f);
        
        // Cleared on every refresh, so the prerequisite list holds entries only after the panel
        // relinks it.
        this.conditionList.Clear();
    }

    public void UpdateTalentItem() {
        // Does nothing for a node that was never filled or has been disposed.
        if (this.talentMapData != null) {
            this.UpdateTalentItem(this.talentMapData);
        }
    }

    public void Dispose_TalentItem() {
        this.talentMapData = null;
        this.talentData = null;
        this.conditionList.Clear();
    }

    public void OnBTNCallback_Click() {
        UIManager.instance.talentPanel.Show_TalentItem(this);
        SoundCue.PlayPrefabAndDestroy(Config.PREFAB_UIGENERALCLICK);
    }
}
