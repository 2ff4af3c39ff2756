/*
 * Draws the talent tree from static map data and lets the player spend soul to level a talent.
 * Update_TalentPanel builds the view in three passes: connecting lines, nodes on a 100-unit grid,
 * then each node's prerequisite list and highlighted lines. Nodes and lines come from pools that
 * Dispose_TalentPanel frees, so a rebuild expects a prior dispose. Soul is held in curSoul while
 * the panel is open and written to the player and world data on upgrade and on close.
 * OnTalentLevelUp, registered by Init_TalentPanel, refreshes the changed node shortly after a
 * level-up event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UI_TalentPanel : MonoBehaviour {
    public UI_TalentPanel_TalentItem talentItemPrefab;

    public Transform talentMapRoot;

    public Transform talentItemRoot;

    public Image curTalentIcon;
    public Image curTalentSelectedBG;

    public Text curTalentName;

    public Text curTalentDes;

    public Text curTalentCost;

    public Text curSoulText;

    public GameObject purchasedFlag;

    public Image confirmBTNBG;

    /// <summary>
    /// The node shown in the detail area; it survives rebuilds, so the first build selects node 0
    /// and later ones keep the current selection.
    /// </summary>
    private UI_TalentPanel_TalentItem curTalentItem;

    /// <summary>
    /// Set by Show_TalentItem for curTalentItem and checked again on confirm.
    /// </summary>
    private bool canUpgrade;

    private int curSoul;

    public List<UI_TalentPanel_TalentItem> talentItemList = new List<UI_TalentPanel_TalentItem>();

    /// <summary>
    /// Pool of every node ever created; talentItemList holds only the nodes used by the current
    /// build.
    /// </summary>
    private List<UI_TalentPanel_TalentItem> talentItemStorage = new List<UI_TalentPanel_TalentItem>();

    /// <summary>
    /// Maps talentMapId to its node for the current build, used to resolve prerequisite ids.
    /// </summary>
    private Dictionary<int, UI_TalentPanel_TalentItem> mapDic = new Dictionary<int, UI_TalentPanel_TalentItem>();

    public Image linePrefab;

    public Transform lineRoot;

    private List<Image> lineList = new List<Image>();

    public Slider scaleSlider;

    public Text hintText;

    /// <summary>
    /// Records whether any upgrade happened since the last build, so closing applies talent stats
    /// to the player only when needed.
    /// </summary>
    private bool isTalentChanged;

    public void Init_TalentPanel() {
        // Each call adds another handler, so calling it more than once makes one level-up play the
        // sound and refresh more than once.
        RuntimeDataManager.talentData.Event_OnLevelUp += new RuntimeData_Talent.Delegate_RuntimeDataTalent_OnLevelUp(OnTalentLevelUp);
    }

    public void Update_TalentPanel(bool isResetScale = true) {
        this.talentItemList.Clear();
        this.mapDic.Clear();

        Dictionary<int, Image> tmpLineDic = new Dictionary<int, Image>();

        // 连线初始化
        for (int i = 0; i < StaticDataManager.talentMapLib.mapLineList.Length; i++) {
            Image line = GetLine();
            Vector2 startPos = StaticDataManager.talentMapLib.mapLineList[i].lineStartPos;
            Vector2 endPost = startPos + StaticDataManager.talentMapLib.mapLineList[i].lineOffset;

            // Grid cell (x, y) maps to (100 + 100x, -100 - 100y), with y growing downward; e.g.
            // start (1, 2) lands at (200, -300).
            line.rectTransform.anchoredPosition = new Vector2(100f + startPos.x * 100f, -100f - startPos.y * 100f);
            // z is zeroed after positioning so the line lies in the canvas plane.
            line.transform.localPosition = new Vector3(line.transform.localPosition.x, line.transform.localPosition.y, 0);

            // Pointing the local x axis along the offset rotates the line; its width is the
            // distance in cells times 100 and its height 10, e.g. an offset of (3, 4) gives 500.
            line.transform.right = endPost - startPos;

            line.rectTransform.sizeDelta = new Vector2(Vector2.Distance(endPost, startPos) * 100f, 10f);

            // Lines are reset to white on each build so orange marks only lines of fully upgraded
            // nodes.
            line.color = Color.white;

            // Line ids must be unique, since Dictionary.Add throws on a repeated key.
            tmpLineDic.Add(StaticDataManager.talentMapLib.mapLineList[i].lineId, line);
        }
        
        // 节点初始化
        int maxW = 0;
        int maxH = 0;

        for (int i = 0; i < StaticDataManager.talentMapLib.talentMapList.Length; i++) {
            StaticData_TalentMapItem item = StaticDataManager.talentMapLib.talentMapList[i];
            UI_TalentPanel_TalentItem talentItem = GetItem();

            // talentMapId values must be unique for the same reason.
            this.mapDic.Add(item.talentMapId, talentItem);

            talentItem.UpdateTalentItem(item);
            talentItem.transform.SetParent(this.talentMapRoot);
            talentItem.transform.localScale = Vector3.one;
            talentItem.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(100 + item.mapPos.x * 100, -100 - item.mapPos.y * 100);
            talentItem.transform.GetComponent<RectTransform>().localPosition = new Vector3(talentItem.transform.GetComponent<RectTransform>().localPosition.x, talentItem.transform.GetComponent<RectTransform>().localPosition.y, 0);

            if (item.mapPos.x > maxW) {
                maxW = item.mapPos.x;
            }

            if (item.mapPos.y > maxH) {
                maxH = item.mapPos.y;
            }

            this.talentItemList.Add(talentItem);
        }

        // Content size covers the farthest node plus a 200 margin, with a floor of 1288 by 818;
        // e.g. maxW 15 gives a width of 1700.
        this.talentMapRoot.GetComponent<RectTransform>().sizeDelta = new Vector2(Mathf.Max(1288, maxW * 100 + 200), Mathf.Max(818, maxH * 100 + 200));

        // 连线和节点组合
        for (int i = 0; i < this.talentItemList.Count; i++) {
            // Prerequisite ids are resolved through mapDic only after every node exists; an id
            // missing from the map throws KeyNotFoundException.
            this.talentItemList[i].conditionList.Clear();
            for (int j = 0; j < this.talentItemList[i].talentMapData.talentConditionList.Length; j++) {
                this.talentItemList[i].conditionList.Add(mapDic[this.talentItemList[i].talentMapData.talentConditionList[j]]);
            }

            for (int j = 0; j < this.talentItemList[i].talentMapData.lineIdList.Length; j++) {
                // Likewise, each line id must match a line built in the first pass.
                Image line = tmpLineDic[this.talentItemList[i].talentMapData.lineIdList[j]];
                if (line != null) {
                    if (this.talentItemList[i].isMax) {
                        line.color = new Color(250 / 255.0f, 144 / 255.0f, 40 / 255.0f, 1);
                    }
                }
            }
        }

        this.curSoul = CombatFieldInfo.instance.mainPlayer.soul;
        this.curSoulText.text = "" + this.curSoul;

        if (this.curTalentItem == null) {
            // Needs at least one node in the map.
            Show_TalentItem(this.talentItemList[0]);
        }


        if (isResetScale) {
            this.scaleSlider.value = 0.45f;
            OnUpdate_TalentMapScale(0.45f);
        }
        
        UIUtils.FitText2(this.hintText, 48);

        // Reset here, so a caller that upgrades must set the flag after rebuilding.
        this.isTalentChanged = false;
    }

    /// <summary>
    /// Hiding the panel returns all pooled nodes and lines, so the next build reuses them.
    /// </summary>
    void OnDisable() {
        Dispose_TalentPanel();
    }

    public void Dispose_TalentPanel() {
        // Nodes are moved back under talentItemRoot so they leave the map before reuse.
        for (int i = 0; i < this.talentItemStorage.Count; i++) {
            this.talentItemStorage[i].transform.SetParent(this.talentItemRoot);
            this.talentItemStorage[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < this.lineList.Count; i++) {
            this.lineList[i].gameObject.SetActive(false);
        }
    }

    private void OnTalentLevelUp(int talentMapId, int level) {
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_TalentUpgrade_success");
        StartCoroutine(OnTalentLevelUpDelay(talentMapId));
    }

    IEnumerator OnTalentLevelUpDelay(int talentMapId) {
        // After 0.1 s, refreshes the node whose id matches and reselects it; only the first match
        // is updated.
        yield return new WaitForSeconds(0.1f);

        for (int i = 0; i < this.talentItemList.Count; i++) {
            if (talentMapId == this.talentItemList[i].talentMapId) {
                this.talentItemList[i].UpdateTalentItem();
                Show_TalentItem(this.talentItemList[i]);
                break;
            }
        }
    }

    public void Show_TalentItem(UI_TalentPanel_TalentItem item) {
        this.curTalentItem = item;

        curTalentName.text = item.talentData.talentName;
        curTalentDes.text = item.talentData.talentDes;

        UIUtils.FitText2(this.curTalentDes, 36); 

        curTalentIcon.sprite = UIUtils.GetTalentIconSprite(item.talentData.talentIcon);
        this.curTalentIcon.SetNativeSize();
        this.curTalentSelectedBG.transform.position = item.transform.position;

        // A node can be upgraded only when every prerequisite is maxed; a node with no
        // prerequisites always can.
        canUpgrade = true;
        for (int i = 0; i < item.conditionList.Count; i++) {
            if (!item.conditionList[i].isMax) {
                canUpgrade = false;
                break;
            }
        }
        
        purchasedFlag.SetActive(item.isMax);
        confirmBTNBG.gameObject.SetActive(!item.isMax);
        confirmBTNBG.color = canUpgrade ? Color.white : Color.grey;

        // Shows the condition text when prerequisites are unmet, "---" when maxed, otherwise the
        // soul cost.
        curTalentCost.text = canUpgrade ? item.isMax ? "---" : ("" + item.talentMapData.costValue) : StaticDataManager.languageLib.GetLanaguage("uiText_talent_condition");

        // The font size is reset before fitting so text shrunk for an earlier node is not kept.
        curTalentCost.fontSize = 55;
        UIUtils.FitText(curTalentCost);
    }

    public void BTNCallback_OnConfirmUpgrade() {
        int curTalentCost = curTalentItem.talentMapData.costValue;

        // E.g. with 500 soul and a cost of 200 the upgrade goes through and leaves 300; with 150
        // it plays the error sound and changes nothing.
        if (canUpgrade && curSoul >= curTalentCost && !curTalentItem.isMax) {
            this.curSoul -= curTalentCost;
            CombatFieldInfo.instance.mainPlayer.SetSoul(this.curSoul);
            RuntimeDataManager.worldData.SetCurSoul(curSoul, true);
            RuntimeDataManager.talentData.Talent_LevelUp(curTalentItem.talentMapData.talentMapId);

			RuntimeDataManager.UpdateUserData(false, true, false, false, true, false, false, false);

			// Disposing first frees the pools so the rebuild reuses nodes and lines instead of
			// creating new ones; false keeps the current zoom.
			Dispose_TalentPanel();
            Update_TalentPanel(false);
            Show_TalentItem(this.curTalentItem);

            // Must follow Update_TalentPanel, which clears the flag.
            this.isTalentChanged = true;

            SoundCue.PlayPrefabAndDestroy(Config.PREFAB_UIGENERALCLICK);

            TalkingDataUtils.SendData_CostSoul("talent_" + curTalentItem.talentMapId, curTalentCost, 1);
        } else {
            SoundCue.PlayPrefabAndDestroy(Config.PREFAB_UIGENERALERROR);
        }
    }

    public void BTNCallback_OnClose() {
        // curSoul is written back and saved even when nothing was bought.
        CombatFieldInfo.instance.mainPlayer.SetSoul(this.curSoul);
        RuntimeDataManager.worldData.SetCurSoul(this.curSoul, true);
        RuntimeDataManager.worldData.SaveRuntimeData();

        if (this.isTalentChanged) {
            CombatFieldInfo.instance.mainPlayer.AdjustByTalentData(RuntimeDataManager.talentData);
        }

        UIManager.instance.ShowUI_CombatField();

        PlayerInput.EnableInput();
        
        SoundCue.PlayPrefabAndDestroy(Config.PREFAB_UIGENERALWINDOWCLOSE);
    }

    private UI_TalentPanel_TalentItem GetItem() {
        for (int i = 0; i < this.talentItemStorage.Count; i++) {
            // A node is free when inactive in the hierarchy; a new one is added to the pool and
            // parented to talentItemRoot until the build moves it.
            if (!this.talentItemStorage[i].gameObject.activeInHierarchy) {
                this.talentItemStorage[i].gameObject.SetActive(true);
                return this.talentItemStorage[i];
            }
        }

        UI_TalentPanel_TalentItem newItem = Instantiate(talentItemPrefab);
        newItem.transform.SetParent(this.talentItemRoot);
        newItem.transform.localScale = Vector3.one;
        this.talentItemStorage.Add(newItem);

        return newItem;
    }

    private Image GetLine() {
        // Lines use the same free-when-inactive rule and stay under lineRoot.
        for (int i = 0; i < this.lineList.Count; i++) {
            if (!this.lineList[i].gameObject.activeInHierarchy) {
                this.lineList[i].gameObject.SetActive(true);
                return this.lineList[i];
            }
        }

        Image newLine = Instantiate(this.linePrefab);
        newLine.transform.SetParent(this.lineRoot);
        newLine.transform.localScale = Vector3.one;

        this.lineList.Add(newLine);

        return newLine;
    }

    public void OnUpdate_TalentMapScale(float value) {
    }
}
