/*
 * Shows the level-up preview for one pet and performs the upgrade. UpdateUI_RentPet_LevelUp stores
 * the pet, spawns its model once and lights the stars for the next level. It also compares the
 * attribute rows for the current and next level and shows the material and soul costs against what
 * the player holds. OnBTNCallback_LevelUp checks the same costs again, deducts them, raises the
 * level, starts the star animation on the matching card in the manager's list and closes the
 * panel. Both closing paths dispose the model and refresh the cards so they show the new state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_RentPet_LevelUp : MonoBehaviour 
{
    public List<Image> starList;

    /// <summary>
    /// Holds the spawned model. While it is set, no new model is made.
    /// </summary>
    public GameObject modelGO;
    public Transform modelRoot;

    public Text original_hp;
    public Text original_atk;
    public Text original_def;
    public Text original_crit;

    public Text next_hp;
    public Text next_atk;
    public Text next_def;
    public Text next_crit;

    public Text add_hp;
    public Text add_atk;
    public Text add_def;
    public Text add_crit;

    public Image mainMatIcon;
    public Text matCountText;
    public Text soulCountText;

    public GameObject levelupBTNGO;
    public GameObject shortMatHintGO;

    /// <summary>
    /// Pet shown by the last update, used by the level-up button.
    /// </summary>
    StaticData_FollowPetItem curPetData;

    public void UpdateUI_RentPet_LevelUp(StaticData_FollowPetItem petData)
    {
        curPetData = petData;

        StaticData_RoleItem roleItem = StaticDataManager.roleLib.GetRoleItemById(petData.roleId);
        string modelResPath = roleItem.modelResPath[UnityEngine.Random.Range(0, roleItem.modelResPath.Length)];
        
        if (modelGO == null)
        {
            GameObject modelPrefab = Resources.Load(modelResPath) as GameObject;
            Transform modelTransform = GameObject.Instantiate(modelPrefab).transform;
            modelTransform.SetParent(modelRoot);
            modelTransform.transform.localPosition = Vector3.zero;
            modelTransform.transform.localScale = Vector3.one * 100f;
            modelGO = modelTransform.gameObject;

            Renderer[] allrRenderers = modelTransform.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < allrRenderers.Length; i++)
            {
                // Every child renderer gets the same sorting so the model draws as one.
                allrRenderers[i].sortingOrder = 11;
                allrRenderers[i].sortingLayerName = "foreground";
            }
        }

        int curLevel = RuntimeDataManager.petData.GetPetLevel(petData.petId);
        int nextLevel = curLevel + 1;

        // Stars preview the next level: a pet at level 2 shows three stars.
        for (int i = 0; i < starList.Count; i++)
        {
            starList[i].gameObject.SetActive(i < nextLevel);
        }

        // attrIdList is indexed by level, so it needs an entry for curLevel + 1.
        int oriAttrid = petData.attrIdList[curLevel];
        int newAttrId = petData.attrIdList[nextLevel];

        StaticData_RoleAttrItem oriData = StaticDataManager.roleAttrLib.GetAttrItemById(oriAttrid);
        StaticData_RoleAttrItem newData = StaticDataManager.roleAttrLib.GetAttrItemById(newAttrId);

        original_hp.text = oriData.maxHP.ToString();
        original_atk.text = oriData.atk.ToString();
        original_def.text = oriData.def.ToString();
        original_crit.text = oriData.crit.ToString();

        next_hp.text = newData.maxHP.ToString();
        next_atk.text = newData.atk.ToString();
        next_def.text = newData.def.ToString();
        next_crit.text = newData.crit.ToString();

        int add_hp_value = newData.maxHP - oriData.maxHP;
        int add_atk_value = newData.atk - oriData.atk;
        // The cast to int drops any fractional part of the def and crit differences.
        int add_def_value = (int)(newData.def - oriData.def);
        int add_crit_value = (int)(newData.crit - oriData.crit);

        // A stat turns green and shows its "+n" label only when it rises. Unchanged or lower stats
        // stay white with the label hidden.
        next_hp.color = add_hp_value > 0 ? Color.green : Color.white;
        next_atk.color = add_atk_value > 0 ? Color.green : Color.white;
        next_def.color = add_def_value > 0 ? Color.green : Color.white;
        next_crit.color = add_crit_value > 0 ? Color.green : Color.white;

        add_hp.text = "+" + add_hp_value.ToString();
        add_atk.text = "+" + add_atk_value.ToString();
        add_def.text = "+" + add_def_value.ToString();
        add_crit.text = "+" + add_crit_value.ToString();

        add_hp.gameObject.SetActive(add_hp_value > 0);
        add_atk.gameObject.SetActive(add_atk_value > 0);
        add_def.gameObject.SetActive(add_def_value > 0);
        add_crit.gameObject.SetActive(add_crit_value > 0);

        StaticData_LootItem lootItemData = StaticDataManager.lootItemLib.GetLootItemById(petData.upgradeMainMatId);
        UIUtils.SetImageLootIcon(mainMatIcon, lootItemData, 57f, 1.0f);

        //upgrade cost
        bool canLevelUp = true;

        // Costs for the current level: the first entry's y is the main material count and the
        // second entry's y is the soul count.
        List<Vec2> upgradeList = petData.upgradeMatList[curLevel];
        int needCount = upgradeList[0].y;
        int curOwnCount = RuntimeDataManager.resouceItemData.GetResourceCount(petData.upgradeMainMatId);
        matCountText.text = curOwnCount + " / " + needCount;
        matCountText.color = curOwnCount >= needCount ? new Color(0.86f, 0.86f, 0.86f, 1.0f) : Config.COLOR_DARKRED;
        UIUtils.FitText(matCountText);
        canLevelUp = curOwnCount >= needCount;

        needCount = upgradeList[1].y;
        curOwnCount = CombatFieldInfo.instance.mainPlayer.soul;
        soulCountText.text = curOwnCount + " / " + needCount;
        soulCountText.color = curOwnCount >= needCount ? new Color(0.86f, 0.86f, 0.86f, 1.0f) : Config.COLOR_DARKRED;
        UIUtils.FitText(soulCountText);

        // Level-up needs both resources; the soul result counts only if the material check passed.
        if (canLevelUp)
        {
            canLevelUp = curOwnCount >= needCount;
        }

        // Either the level-up button or the shortage hint shows, never both.
        this.levelupBTNGO.gameObject.SetActive(canLevelUp);
        this.shortMatHintGO.gameObject.SetActive(!canLevelUp);
    }

    public void DiposeUI_RentPet_LevelUp()
    {
        curPetData = null;

        if (modelGO != null)
        {
            Destroy(modelGO.gameObject);
            modelGO = null;
        }
    }

    public void OnBTNCallback_LevelUp()
    {
        //consider mat
        int curLevel = RuntimeDataManager.petData.GetPetLevel(curPetData.petId);
        // Resources may have changed since the panel opened, so the costs are checked again and
        // the labels updated before anything is spent.
        List<Vec2> upgradeList = curPetData.upgradeMatList[curLevel];
        int needCount = upgradeList[0].y;
        int curOwnCount = RuntimeDataManager.resouceItemData.GetResourceCount(curPetData.upgradeMainMatId);
        matCountText.text = curOwnCount + " / " + needCount;
        matCountText.color = curOwnCount >= needCount ? new Color(0.86f, 0.86f, 0.86f, 1.0f) : Config.COLOR_DARKRED;
        UIUtils.FitText(matCountText);

        bool canLevelUp = curOwnCount >= needCount;
        if (!canLevelUp)
        {
            return;
        }

        int needSoul = upgradeList[1].y;
        int curOwnSoul = CombatFieldInfo.instance.mainPlayer.soul;
        soulCountText.text = curOwnSoul + " / " + needSoul;
        soulCountText.color = curOwnSoul >= needSoul ? new Color(0.86f, 0.86f, 0.86f, 1.0f) : Config.COLOR_DARKRED;
        UIUtils.FitText(soulCountText);

        canLevelUp = curOwnSoul >= needSoul;
        if (!canLevelUp)
        {
            return;
        }

        //update res count
        RuntimeDataManager.resouceItemData.AddResource(curPetData.upgradeMainMatId, -needCount);
        // Soul is clamped at zero and written to both the player and the world data; the material
        // was deducted just before.
        curOwnSoul = Mathf.Max(0, curOwnSoul - needSoul);
        CombatFieldInfo.instance.mainPlayer.SetSoul(curOwnSoul);
        RuntimeDataManager.worldData.SetCurSoul(curOwnSoul, true);

        //update level in runData(auto save)
        RuntimeDataManager.petData.PetLevelUp(curPetData.petId);

        //update in list
        for (int i = 0; i < UIManager.instance.rentPetPanel.rentPetList.Count; i++)
        {
            // Pooled cards may hold no pet, so empty ones are skipped.
            if (UIManager.instance.rentPetPanel.rentPetList[i].petData == null)
            {
                continue;
            }
            if (UIManager.instance.rentPetPanel.rentPetList[i].petData.petId == curPetData.petId)
            {
                curLevel = RuntimeDataManager.petData.GetPetLevel(curPetData.petId);

                // The new level picks its star: reaching level 3 animates index 2.
                Transform target = UIManager.instance.rentPetPanel.rentPetList[i].starList[curLevel - 1].transform;
                Transform targetPanel = UIManager.instance.rentPetPanel.rentPetList[i].transform;
                target.gameObject.SetActive(true);

                // The coroutine runs on the manager because this panel is deactivated below, and
                // deactivating it would stop a coroutine started here.
                UIManager.instance.rentPetPanel.StartCoroutine(UIManager.instance.rentPetPanel.Do_PlayStarAnimAtIdx(target, targetPanel));
                break;
            }
        }

        DiposeUI_RentPet_LevelUp();
        this.gameObject.SetActive(false);
        // Refresh re-runs every active card's update so the new level, stars and costs show.
        UIManager.instance.rentPetPanel.Refresh_UIRentPet();
    }

    public void OnBTNCallback_Close()
    {
        DiposeUI_RentPet_LevelUp();
        this.gameObject.SetActive(false);
        UIManager.instance.rentPetPanel.Refresh_UIRentPet();
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Close");
    }
}
