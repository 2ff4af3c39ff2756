/*
 * Shows a row of daily reward slots that are unlocked one at a time by watching video ads, plus a
 * cooldown before the set can be reset. UpdateUI_AD_Soul prepares an ad, subscribes OnAdFinished
 * to the video result event and builds the slots; OnBTNCallback_Close removes that subscription.
 * Each slot's state comes from RuntimeDataManager.dailyRewardData: slots below
 * finishedDailyRewardCount are claimed, and the slot at that index is the next one to claim. A
 * successful video grants that slot's item, advances the count and rebuilds the slots.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UIPage_AdSoul : MonoBehaviour
{
    public Text cooldownText;
    public GameObject cooldownGroup;
    public GameObject btn_resetDailyReward;

    public GameObject showSucPanel;
    public UI_LootItemIcon showSucItem;
    public Transform showSucItemRoot;

    public List<UI_LootItemIcon> itemList = new List<UI_LootItemIcon>();
    public List<GameObject> itemRootList = new List<GameObject>();




    void Update()
    {
        // Runs every frame because ad readiness can change at any time. Once every slot is
        // claimed, the index would be out of range, so nothing is toggled.
        if (RuntimeDataManager.dailyRewardData.finishedDailyRewardCount < itemRootList.Count)
        {
            //当前可领取的道具
            int nextId = RuntimeDataManager.dailyRewardData.finishedDailyRewardCount;
            Transform nextRootTrans = itemRootList[nextId].transform;
            nextRootTrans.Find("btn_playVideo").gameObject.SetActive(ADUtils.IsADPrepared(EnumDefine.ENUM_ADType.E_Video));
            nextRootTrans.Find("hint_noad").gameObject.SetActive(!ADUtils.IsADPrepared(EnumDefine.ENUM_ADType.E_Video));

        }
    }

    public void UpdateUI_AD_Soul()
    {
        ADUtils.PrepareAD(EnumDefine.ENUM_ADType.E_Video);
        ADUtils.Event_OnVideoPlayResult += OnAdFinished;
        RefreshDailyRewardItems();
    }

    public void RefreshDailyRewardItems()
    {
        for(int i = 0; i < itemList.Count; i++)
        {
            // Icons are placed at 1.2 scale below, so the scale is restored before each icon goes
            // back to the pool for reuse elsewhere.
            itemList[i].transform.localScale = Vector3.one;
            UIUtils.RecycleLootItem(itemList[i].transform);
        }
        itemList.Clear();

        for(int i = 0; i < itemRootList.Count; i++)
        {
            UI_LootItemIcon itemIcon = UIUtils.GetLootItem();
            // curDailyRewardItemId holds one entry per slot, with x as the loot item id and y as
            // its count. It needs at least as many entries as itemRootList.
            int itemId = RuntimeDataManager.dailyRewardData.curDailyRewardItemId[i].x;
            int itemCount = RuntimeDataManager.dailyRewardData.curDailyRewardItemId[i].y;
            itemIcon.UpdateLootItemHas(itemId, true, itemCount);
            itemList.Add(itemIcon);
            itemIcon.transform.SetParent(itemRootList[i].transform);
            itemIcon.transform.localScale = Vector3.one * 1.2f;
            itemIcon.transform.localPosition = Vector3.zero;
            itemIcon.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
            // Siblings draw in order, so putting the icon first keeps it behind the slot's
            // overlays, such as the claimed mark and the buttons.
            itemIcon.transform.SetAsFirstSibling();
            itemRootList[i].transform.Find("alreadyGet").gameObject.SetActive(i < RuntimeDataManager.dailyRewardData.finishedDailyRewardCount);
            // Both the play button and the hint are turned on for the next slot; Update then hides
            // whichever one does not match ad readiness.
            itemRootList[i].transform.Find("btn_playVideo").gameObject.SetActive(i == RuntimeDataManager.dailyRewardData.finishedDailyRewardCount);
            itemRootList[i].transform.Find("hint_noad").gameObject.SetActive(i == RuntimeDataManager.dailyRewardData.finishedDailyRewardCount);
        }

        // Stops any countdown chain left from an earlier refresh before a new one can start.
        StopAllCoroutines();

        if (RuntimeDataManager.dailyRewardData.IsResetDailyReward())
        {
            cooldownGroup.SetActive(false);
            btn_resetDailyReward.SetActive(true);
        }
        else
        {
            cooldownGroup.SetActive(true);
            btn_resetDailyReward.SetActive(false);
            int remainSec = RuntimeDataManager.dailyRewardData.GetCooldown();
            StartCoroutine(UpdateEverySec(remainSec));
        }
    }

    public void OnBTNCallback_Close()
    {
        ADUtils.Event_OnVideoPlayResult -= OnAdFinished;
        PlayerInput.EnableInput();
        UIManager.instance.ShowUI_CombatField();
        StopAllCoroutines();
		SoundCue.PlayPrefabAndDestroy ("SFX/SFX_UI_General_Close");

    }

    public void OnBTNCallback_ResetDailyReward()
    {
        if (RuntimeDataManager.dailyRewardData.IsResetDailyReward())
        {
            RuntimeDataManager.dailyRewardData.ResetDailyReward();
        }
        RefreshDailyRewardItems();
    }

    public void OnBTNCallback_ShowAD()
    {
        ADUtils.ShowAD(EnumDefine.ENUM_ADType.E_Video);
    }

    void OnAdFinished(EnumDefine.ENUM_VideoAD_Result result)
    {
        if (result == EnumDefine.ENUM_VideoAD_Result.E_Suc)
        {
            showSucPanel.SetActive(true);
            showSucItem = UIUtils.GetLootItem();
            showSucItem.transform.SetParent(showSucItemRoot);
            showSucItem.transform.localPosition = Vector3.zero;
            showSucItem.transform.localScale = Vector3.one;

            // The reward is read at the current finished count before FinishDailyReward runs, so
            // the granted item matches the slot whose play button was shown.
            int id = RuntimeDataManager.dailyRewardData.finishedDailyRewardCount;
            int itemId = RuntimeDataManager.dailyRewardData.curDailyRewardItemId[id].x;
            int itemCount = RuntimeDataManager.dailyRewardData.curDailyRewardItemId[id].y;


            showSucItem.UpdateLootItemHas(itemId, true, itemCount);

            // The soul item is granted through the network RPC and world data rather than
            // as a resource.
            if(itemId != Config.LOOTID_SOUL)
            {
                List<Vec2> addResList = new List<Vec2>();
                addResList.Add(new Vec2(itemId, itemCount));
                RuntimeDataManager.resouceItemData.AddResource(addResList);

            }
            else
            {
                // The new total is computed from the soul value read before the RPC is sent, and
                // is then stored in world data.
                int curSoul = CombatFieldInfo.instance.mainPlayer.soul + itemCount;
                CombatFieldInfo.instance.mainPlayer.photonView.photonView.RPC("AdjustSoulNetwork", PhotonTargets.All, itemCount);
                RuntimeDataManager.worldData.SetCurSoul(curSoul, true);
            }

            RuntimeDataManager.UpdateUserData(false, true, false, true, false, false, false, false);

            RuntimeDataManager.dailyRewardData.FinishDailyReward();

            RefreshDailyRewardItems();
        }
        else
            SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Error");

        ADUtils.PrepareAD(EnumDefine.ENUM_ADType.E_Video);

    }

    public void OnBTNCallback_CloseShowSuc()
    {
        // Returns the icon taken from the pool in OnAdFinished, so the panel must first have been
        // opened by a successful video.
        UIUtils.RecycleLootItem(showSucItem.transform);
        showSucPanel.SetActive(false);
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Close");
    }

    IEnumerator UpdateEverySec(int curCountdownTimer)
    {
        // Each call shows the value, waits one real-time second that time scale does not affect,
        // and starts a new coroutine with one less. Starting from 3, it shows 3, 2, 1 and 0, and
        // one second after 0 it hides the countdown and shows the reset button.
        cooldownText.text = TimeManager.FormatTimeBySec(curCountdownTimer);
        yield return new WaitForSecondsRealtime(1);
        if (curCountdownTimer > 0)
        {
            curCountdownTimer--;
            StartCoroutine(UpdateEverySec(curCountdownTimer));
        }
        else
        {
            cooldownGroup.SetActive(false);
            btn_resetDailyReward.SetActive(true);
        }
    }
}
