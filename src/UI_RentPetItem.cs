/*
 * Drives one pet card in the rent-pet list. Update_RentPetItem reads the pet's static entry and
 * the player's runtime pet data, decides which price, equip and upgrade widgets show, and spawns a
 * 3D model under modelRoot once per card life. The button callbacks buy, equip or unequip the pet,
 * or open the level-up panel, and each acts on the petData stored by the last update.
 * Refresh_RentPetItem re-runs the update with that stored entry, so Update must have run first.
 * Dispose clears the entry and destroys the model, so the next update builds a fresh one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class UI_RentPetItem : MonoBehaviour
{
    public Text petNameText;
    public Text petDesText;

    public GameObject soulPriceGo;  //only valid for unrented pet
    public Text soulPriceText;      //only valid for unrented pet

    public GameObject rmbPriceGo;   //only valid for unrented pet
    public Text rmbPriceText;       //only valid for unrented pet

    public GameObject cantBuyBTNGO;

    public GameObject changeGO;     //only for rented pet, which not to be active
    public GameObject unequipGO;    //only for rented pet, which is active
    public GameObject current;      //only for rented pet, which is the current pet

    public List<Image> starList;

    public GameObject levelUpBTNGo;
    public Text levelUpMainMatCountText;
    public Image mainMatIcon;

    public StaticData_FollowPetItem petData;
    /// <summary>
    /// Cached by the last update and read by OnBTNCallback_Change to ignore locked pets.
    /// </summary>
    bool isPetLocked = false;

    public Transform modelRoot;
    /// <summary>
    /// Model spawned by the first update and kept across refreshes until Dispose, so a refresh
    /// never swaps the model.
    /// </summary>
    GameObject lastModel;

    public void Refresh_RentPetItem()
    {
        Update_RentPetItem(petData);
    }

    /// <summary>
    /// Called with a library entry when the list is built, and with the stored entry on refresh.
    /// </summary>
    public void Update_RentPetItem(StaticData_FollowPetItem pData)
    {
        petData = pData;

        petNameText.text = petData.petName;
        UIUtils.FitText2(petNameText, 36);

        petDesText.text = petData.petDes;
        UIUtils.FitText2(petDesText, 30);

        // Stars light up to the level: with level 3 and five star images, indices 0 to 2 show and
        // indices 3 and 4 hide.
        int petLevel = RuntimeDataManager.petData.GetPetLevel(pData.petId);
        for (int i = 0; i < starList.Count; i++)
        {
            starList[i].gameObject.SetActive(i < petLevel);
        }

        isPetLocked = RuntimeDataManager.petData.GetPetLocked(pData.petId);

        // A locked pet shows a purchase price and no equip controls. An unlocked pet shows its
        // equip state and upgrade cost.
        if (isPetLocked)
        {
            // price holds a soul amount when isSoulPrice is set and a store product id otherwise;
            // the buy callback reads it the same way.
            soulPriceGo.SetActive(pData.isSoulPrice);
            rmbPriceGo.SetActive(!pData.isSoulPrice);

            changeGO.SetActive(false);
            unequipGO.SetActive(false);
            current.SetActive(false);

            if (pData.isSoulPrice)
            {
                soulPriceText.text = petData.price.ToString();
                cantBuyBTNGO.gameObject.SetActive(false);
            }
            else
            {
                    // Overrides the rmbPriceGo state set above: without in-app purchase the
                    // real-money price hides and the can't-buy notice shows instead.
                    rmbPriceGo.gameObject.SetActive(IAPUtils.instance.canIAP);
                    cantBuyBTNGO.gameObject.SetActive(!IAPUtils.instance.canIAP);
                    if (IAPUtils.instance.canIAP)
                    {
                        rmbPriceText.text = StaticDataManager.storeProductLib.GetStoreProductById(petData.price).productPrice;
                        UIUtils.FitText(rmbPriceText);
                    }
                    else
                    {
                        UIUtils.FitText2(cantBuyBTNGO.transform.Find("hintText").GetComponent<Text>(), 36);
                    }
            }

            // A locked pet can't be upgraded, so the level-up button and its cost row hide.
            levelUpBTNGo.gameObject.SetActive(false);
            levelUpMainMatCountText.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            soulPriceGo.SetActive(false);
            rmbPriceGo.SetActive(false);
            cantBuyBTNGO.gameObject.SetActive(false);

            // The current follow pet shows the current marker and the unequip button; any other
            // unlocked pet shows the change button.
            current.SetActive(pData.petId == RuntimeDataManager.petData.curFollowPetId);
            changeGO.SetActive(pData.petId != RuntimeDataManager.petData.curFollowPetId);
            unequipGO.SetActive(pData.petId == RuntimeDataManager.petData.curFollowPetId);

            levelUpBTNGo.gameObject.SetActive(true);
            //upgrade
            if (petLevel < 5) //hardcode
            {
                mainMatIcon.transform.parent.gameObject.SetActive(true);
                levelUpBTNGo.gameObject.SetActive(true);

                List<Vec2> upgradeMat = pData.upgradeMatList[petLevel];
                int needMat = 0;
                // Sums every entry whose x is the main material id: entries (7,10), (0,500) and
                // (7,5) with main id 7 give 15.
                for (int i = 0; i < upgradeMat.Count; i++)
                {
                    if (upgradeMat[i].x == pData.upgradeMainMatId)
                    {
                        needMat += upgradeMat[i].y;
                    }
                }

                int curMat = RuntimeDataManager.resouceItemData.GetResourceCount(pData.upgradeMainMatId);

                levelUpMainMatCountText.transform.parent.gameObject.SetActive(true);

                levelUpMainMatCountText.text = curMat + " / " + needMat;
                // Light gray when the player has enough, Config.COLOR_DARKRED when short.
                levelUpMainMatCountText.color = curMat >= needMat ? new Color(0.86f, 0.86f, 0.86f, 1.0f) : Config.COLOR_DARKRED;

                StaticData_LootItem lootItemData = StaticDataManager.lootItemLib.GetLootItemById(petData.upgradeMainMatId);
                UIUtils.SetImageLootIcon(mainMatIcon, lootItemData, 57f, 1.0f);
                mainMatIcon.transform.localScale = Vector3.one * 0.4f;
            }
            else
            {
                mainMatIcon.transform.parent.gameObject.SetActive(false);
                levelUpBTNGo.gameObject.SetActive(false);
            }
        }

        if (lastModel == null)
        {
            StaticData_RoleItem roleItem = StaticDataManager.roleLib.GetRoleItemById(petData.roleId);
            // When the role lists several model paths, one is picked at random.
            string modelResPath = roleItem.modelResPath[UnityEngine.Random.Range(0, roleItem.modelResPath.Length)];
            GameObject modelPrefab = Resources.Load(modelResPath) as GameObject;
            Transform modelTransform = GameObject.Instantiate(modelPrefab).transform;
            modelTransform.SetParent(modelRoot);
            modelTransform.transform.localPosition = Vector3.zero;
            modelTransform.transform.localScale = Vector3.one * 100f;

            // Applies the same sorting to every child renderer so all parts of the model draw
            // together in the card.
            Renderer[] allrRenderers = modelTransform.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < allrRenderers.Length; i++)
            {
                allrRenderers[i].sortingOrder = 2;
                allrRenderers[i].sortingLayerName = "Default";
            }

            lastModel = modelTransform.gameObject;
        }
    }

    public void OnBTNCallback_Buy()
    {
        // A soul purchase goes through only when the player holds at least the price; otherwise
        // the store opens with an error sound.
        if (petData.isSoulPrice)
        {
            if(CombatFieldInfo.instance.mainPlayer.soul >= petData.price)
            {
                //cur soul get
                int curSoul = CombatFieldInfo.instance.mainPlayer.soul;
                // Clamped at zero. The player's soul and the world data are both set to the new
                // value.
                curSoul = Mathf.Max(0, curSoul - petData.price);
                CombatFieldInfo.instance.mainPlayer.SetSoul(curSoul);
                RuntimeDataManager.worldData.SetCurSoul(curSoul, true);

                // Buying also equips the pet as the current follower, then unlocks it before user
                // data is updated.
                RuntimeDataManager.petData.curFollowPetId = petData.petId;
                RuntimeDataManager.petData.UnlockPet(petData.petId);
                RuntimeDataManager.UpdateUserData(false, true, false, false, false, false, true, false);

                // Spawns the follower, restores input and returns to the combat field, leaving the
                // pet screen.
                CombatFieldUtils.SpawnFollowPetForRole(petData.petId,CombatFieldInfo.instance.mainPlayer,true);

                PlayerInput.EnableInput();
                TalkingDataUtils.SendData_CostSoul("pet_" + petData.petName, petData.price, 1);
                //event
                UIManager.instance.ShowUI_CombatField();
                SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Click");
            }
            else
            {
                UIManager.instance.ShowUI_Store();
                SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Error");
            }
            
        }
        else
        {
            // For real-money pets price is a store product id; an unknown id does nothing.
            StaticData_ProductItem productData = StaticDataManager.storeProductLib.GetStoreProductById(petData.price);
            if (productData != null)
            {
                UIManager.instance.PurchaseItem(productData);
            }
        }
    }

    public void OnBTNCallback_Change()
    {
        // Only an unlocked pet can be equipped. The flag comes from the last update.
        if (isPetLocked)
        {
            return;
        }

        RuntimeDataManager.petData.curFollowPetId = petData.petId;
        RuntimeDataManager.petData.SaveData();
        CombatFieldUtils.SpawnFollowPetForRole(petData.petId, CombatFieldInfo.instance.mainPlayer, true);
        PlayerInput.EnableInput();
        UIManager.instance.ShowUI_CombatField();
    }

    public void OnBTNCallback_UnEquip()
    {
        //depart the pet from player and return to the owner
        RuntimeDataManager.petData.curFollowPetId = 0;
        RuntimeDataManager.petData.SaveData();

        // Follower id 0 means no pet. The live follower is disposed only when one exists.
        if(CombatFieldInfo.instance.mainPlayer.followPet != null)
        {
            CombatFieldInfo.instance.mainPlayer.followPetId = 0;
            CombatFieldInfo.instance.mainPlayer.followPet.DisposeRole();
            CombatFieldInfo.instance.mainPlayer.followPet = null;
        }

        PlayerInput.EnableInput();
        UIManager.instance.ShowUI_CombatField();
    }

    public void OnBTNCallback_LevelUp()
    {
        UIManager.instance.rentPetPanel.ShowUI_Pet_LevelUpPanel(petData);
    }

    public void Dispose()
    {
        // Clearing the model lets the next Update_RentPetItem spawn a new one, possibly a
        // different random model.
        petData = null;

        if (lastModel != null)
        {
            Destroy(lastModel.gameObject);
            lastModel = null;
        }
    }
}
