/*
 * Builds and runs the rent-pet screen. Init_UIRentPet fills the scroll content with one pooled
 * UI_RentPetItem per pet in the library, sizes the content, and shows either the first-time
 * tutorial or, sometimes, a promotion popup. It records the follow pet and its level at open, so
 * closing respawns the follower only when either changed. Cards and the level-up panel call back
 * into it to refresh cards, open the level-up panel and play the star animation. While that
 * animation runs, isEnableBTN blocks the screen's buttons. OnDisable disposes and hides every card
 * so the next open reuses them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_RentPetManager : MonoBehaviour 
{
    public UI_RentPetItem rentPetItemPrefab;
    /// <summary>
    /// Pool of cards: inactive entries are free for reuse and destroyed ones are pruned.
    /// </summary>
    public List<UI_RentPetItem> rentPetList;
    public Transform rentPetItemRoot;

    public Text totalSoulText;

    public GameObject petRuleText;

    public GameObject petTutorial;

    /// <summary>
    /// Time the tutorial opened; the tutorial can be closed only after a second has passed.
    /// </summary>
    float lastShowTime = 0;
    public GameObject continueGO;

    /// <summary>
    /// Follow pet id and its level captured at open, compared on close.
    /// </summary>
    int originalPetId;
    int originalPetLevel;

    public Text hintText;

    /// <summary>
    /// False only while the star animation plays.
    /// </summary>
    bool isEnableBTN = true;

    public UI_RentPet_LevelUp petLevelUpPanel;

    public void Init_UIRentPet()
    {
        // Clears any model and pet left in the level-up panel before hiding it.
        petLevelUpPanel.DiposeUI_RentPet_LevelUp();
        petLevelUpPanel.gameObject.SetActive(false);

        for (int i = 0; i < StaticDataManager.followpetLib.petList.Length; i++)
        {
            UI_RentPetItem newItem = GetRentPetItem();
            newItem.Update_RentPetItem(StaticDataManager.followpetLib.petList[i]);
            // Pooled cards come back in reverse pool order, not library order, so each is moved
            // last to keep library order on screen.
            newItem.transform.SetAsLastSibling();
        }

        // Height fits two cards per row at 650 each plus 50, with 842 as the floor; 5 pets give
        // 3 rows, 3*650+50 = 2000.
        rentPetItemRoot.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(1312, Mathf.Max(842, (StaticDataManager.followpetLib.petList.Length + 1) / 2 * 650 + 50));

        totalSoulText.text = CombatFieldInfo.instance.mainPlayer.soul.ToString();

        petRuleText.gameObject.SetActive(false);

        // The tutorial key is empty until the first open. That open shows the tutorial instead of
        // any promotion.
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("Tutorial_04_EquipUpgrade")))
        {
            lastShowTime = Time.time;
            petTutorial.gameObject.SetActive(true);
            StartCoroutine(DoDelayShowContinue());
            PlayerPrefs.SetString("Tutorial_04_EquipUpgrade", "true");
        }
        else
        {
            List<int> availablePromotionId = new List<int>();           
            // Each of two pets that is still locked and has its promotion allowed adds its pack
            // index, 0 or 1.
            if(RuntimeDataManager.petData.GetPetLocked(Config.PETID_1003) && RuntimeDataManager.worldData.IsShowForPromotionId(113101))
            {
                availablePromotionId.Add(0);
            }
            if(RuntimeDataManager.petData.GetPetLocked(Config.PETID_1004) && RuntimeDataManager.worldData.IsShowForPromotionId(113102))
            {
                availablePromotionId.Add(1);
            }
            // Random.Range(0,100) gives 0 to 99, so a chance value of N opens one of the available
            // packs N percent of the time.
            if(availablePromotionId.Count>0 && UnityEngine.Random.Range(0,100)<Config.OPENFRAMECHANCE_PET)
            {
                UIManager.instance.ShowUI_PromotionPack(availablePromotionId[UnityEngine.Random.Range(0,availablePromotionId.Count)]);
            }
        }

        originalPetId = CombatFieldInfo.instance.mainPlayer.followPetId;
        originalPetLevel = RuntimeDataManager.petData.GetPetLevel(originalPetId);

        UIUtils.FitText2(hintText, 48);

        isEnableBTN = true;
    }

    IEnumerator DoDelayShowContinue()
    {
        yield return new WaitForSeconds(1.0f);
        continueGO.gameObject.SetActive(true);
    }

    public void Refresh_UIRentPet()
    {
        // Only active cards hold a current pet; inactive ones sit in the pool.
        for (int i = 0; i < rentPetList.Count; i++)
        {
            if (rentPetList[i].gameObject.activeSelf)
            {
                rentPetList[i].Refresh_RentPetItem();
            }
        }
    }

    public UI_RentPetItem GetRentPetItem()
    {
        // Walks from the end so RemoveAt does not skip entries. Destroyed cards compare equal to
        // null in Unity and are dropped.
        for (int i = rentPetList.Count - 1; i >= 0; i--)
        {
            if (rentPetList[i] == null)
            {
                rentPetList.RemoveAt(i);
            }
            else
            {
                if (!rentPetList[i].gameObject.activeSelf)
                {
                    rentPetList[i].gameObject.SetActive(true);
                    return rentPetList[i];
                }
            }
        }

        UI_RentPetItem newItem = Instantiate(rentPetItemPrefab);
        newItem.transform.SetParent(rentPetItemRoot);
        // Keeps x and y from the prefab but sets z to 0 so the card sits on the canvas plane.
        newItem.transform.localPosition = new Vector3(newItem.transform.localPosition.x, newItem.transform.localPosition.y, 0);
        newItem.transform.localScale = Vector3.one;
        rentPetList.Add(newItem);
        return newItem;
    }

    public void OnBTNCallback_Close()
    {
        if (isEnableBTN)
        {
            //check whether we have change the current equiped pet, if true need refresh
            int petId = CombatFieldInfo.instance.mainPlayer.followPetId;
            int petLevel = RuntimeDataManager.petData.GetPetLevel(petId);
            // Respawns the follower if the pet was changed or levelled here. When the id changed,
            // the choice is also stored and saved.
            if (petId != originalPetId || petLevel != originalPetLevel)
            {
                CombatFieldUtils.SpawnFollowPetForRole(petId, CombatFieldInfo.instance.mainPlayer, true);
                if(petId != originalPetId)
                {
                    RuntimeDataManager.petData.curFollowPetId = petId;
                    RuntimeDataManager.petData.SaveData();
                }
            }

            PlayerInput.EnableInput();
            UIManager.instance.ShowUI_CombatField();
            SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Close");
        }
    }

    public void OnBTNCallback_ShowPetRule()
    {
        if (isEnableBTN)
        {
            petRuleText.gameObject.SetActive(true);
            SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Click");
        }       
    }

    public void OnBTNCallback_ClosePetRule()
    {
        if (isEnableBTN)
        {
            petRuleText.gameObject.SetActive(false);
            SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Close");
        }
    }

    private void OnDisable()
    {
        // Each card loses its model and pet and is hidden, ready for the next Init.
        for (int i = rentPetList.Count - 1; i >= 0; i--)
        {
            if (rentPetList[i] == null)
            {
                rentPetList.RemoveAt(i);
            }
            else
            {
                rentPetList[i].Dispose();
                rentPetList[i].gameObject.SetActive(false);
            }
        }
    }

    #region tutorial
    public void OnBTNCallback_CloseEquipUpgradeTutorial()
    {
        if (isEnableBTN)
        {
            SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Close");
            // Matches the one-second delay before the continue prompt appears; earlier taps only
            // play the sound.
            if (Time.time > lastShowTime + 1.0f)
            {
                petTutorial.gameObject.SetActive(false);
            }
        }
    }
    #endregion

    #region levelup
    public void ShowUI_Pet_LevelUpPanel(StaticData_FollowPetItem petData)
    {
        if (isEnableBTN)
        {
            SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Click");
            petLevelUpPanel.gameObject.SetActive(true);
            petLevelUpPanel.UpdateUI_RentPet_LevelUp(petData);
        }
    }

    public IEnumerator Do_PlayStarAnimAtIdx(Transform star, Transform starPanel)
    {
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_CraftEquip_success");
        // Locks the screen's buttons until the animation ends.
        isEnableBTN = false;

        float scale = 10.0f;

        star.localScale = Vector3.one * scale;
        bool dostarEffect = false;

        while (scale > 1.0f)
        {
            // The star shrinks by about 33.3 scale units per second, so going from 10 to 1 takes
            // about 0.27 s. The finish effect attaches once the scale reaches 2.
            scale -= TimeManager.deltaTime * 10 / 0.3f;
            star.transform.localScale = Vector3.one * scale;

            if (scale <= 2.0f && !dostarEffect)
            {
                Transform effect = ObjectPool.instance.GetObjectByResPath("Effects/UI/Effect_UI_Star_Finish", true);
                if (effect != null)
                {
                    effect.parent = star;
                    effect.transform.localPosition = Vector3.zero;
                    effect.transform.localScale = Vector3.one;
                }
                dostarEffect = true;
            }

            yield return null;
        }

        star.transform.localScale = Vector3.one;

        float shakingDuration = 0.2f;

        while (shakingDuration > 0)
        {
            // The panel tilts randomly within plus or minus 5 degrees, and that range shrinks
            // linearly to zero over 0.2 s.
            starPanel.localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(-5f, 5f) * shakingDuration/0.2f);
            shakingDuration -= TimeManager.deltaTime;
            yield return null;
        }

        starPanel.localEulerAngles = Vector3.zero;
        isEnableBTN = true;
    }
    #endregion
}
