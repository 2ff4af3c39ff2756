/*
 * Shows the arena tower entry screen: the ticket count against Config.ARENATOWER_TICKET_MAX, a
 * countdown to the next ticket, the best results for the current difficulty, and a rules panel.
 * UpdateUI_ArenaTowerManager recalculates tickets through TimeManager, redraws everything and
 * starts the countdown, which refreshes the screen again when it ends. Starting a run spends a
 * ticket, and a watched video clears the stored arena tower time and then refreshes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UI_ArenaTowerManager : MonoBehaviour
{
    public Text curTicketText;
    public GameObject nextTicketCooldownTextPanel;
    public Text nextTicketCooldownText;
    public GameObject disconnectHintGO;
    public GameObject onlineGO;
    public GameObject ticketGO;
    public GameObject startBTNGO;
    public GameObject adBTNGO;
    public GameObject adHintGO;

    public Text topLayerText;
    public Text topEnemyCountText;
    public GameObject rulePanel;

    private void OnDisable()
    {
        // Stops the countdown chain so it does not keep refreshing while the screen is hidden.
        StopAllCoroutines();
    }

    void Update()
    {
    }

    public void UpdateUI_ArenaTowerManager()
    {
        ADUtils.PrepareAD(EnumDefine.ENUM_ADType.E_Video);
        //重新计算票的信息
        TimeManager.instance.RecalculateArenaTower();

        // Clamps the count so the display never reads above the maximum.
        if (RuntimeDataManager.arenaTowerData.curTicket > Config.ARENATOWER_TICKET_MAX)
        {
            RuntimeDataManager.arenaTowerData.curTicket = Config.ARENATOWER_TICKET_MAX;
        }

        StopAllCoroutines();
        curTicketText.text = RuntimeDataManager.arenaTowerData.curTicket+" / "+Config.ARENATOWER_TICKET_MAX;
        ticketGO.gameObject.SetActive(true);

        // The countdown runs only when a ticket is missing and the clock is online; when offline,
        // only the disconnect hint shows.
        if (RuntimeDataManager.arenaTowerData.curTicket < Config.ARENATOWER_TICKET_MAX)
        {
            disconnectHintGO.gameObject.SetActive(TimeManager.isDisconnet);
            onlineGO.gameObject.SetActive(!TimeManager.isDisconnet);

            if (!TimeManager.isDisconnet)
            {
                double remainTime = TimeManager.GetArenaTowerTicketTimeDif();

                StartCoroutine(UpdateEverySec(remainTime + 1));
            }
        }
        else
        {
            disconnectHintGO.gameObject.SetActive(false);
            onlineGO.gameObject.SetActive(false);
        }


        startBTNGO.gameObject.SetActive(RuntimeDataManager.arenaTowerData.curTicket > 0);

        if(RuntimeDataManager.worldData.curDifficuty == EnumDefine.ENUM_Difficuty.E_Normal)
        {
            // The shown layer is the stored value plus one, so a stored 0 displays as 1.
            topLayerText.text = (RuntimeDataManager.arenaTowerData.maxLayer + 1).ToString();
            topEnemyCountText.text = RuntimeDataManager.arenaTowerData.maxEnemyCount.ToString();
        }
        else
        {
            topLayerText.text = (RuntimeDataManager.arenaTowerData.maxLayer_Hard + 1).ToString();
            topEnemyCountText.text = RuntimeDataManager.arenaTowerData.maxEnemyCount_Hard.ToString();
        }

        rulePanel.gameObject.SetActive(false);
    }

    IEnumerator UpdateEverySec(double curCountdownTimer)
    {
        // With a remainTime of 2, the chain starts at 3 and shows 3, 2 and 1, one real-time second
        // apart. After 1 it calls UpdateUI_ArenaTowerManager, which recalculates tickets and may
        // start a new countdown.
        nextTicketCooldownText.text = TimeManager.FormatTimeBySec(curCountdownTimer);

        yield return new WaitForSecondsRealtime(1);

        if (curCountdownTimer > 1)
        {
            curCountdownTimer--;
            StartCoroutine(UpdateEverySec(curCountdownTimer));
        }
        else
        {
            // 到时间了，刷新界面
            UpdateUI_ArenaTowerManager();
        }

    }

    public void OnBTNCallback_StartArenaTower()
    {
        StopAllCoroutines();

        // The ticket is spent before the run restarts. The start button appears only while at
        // least one ticket remains.
        RuntimeDataManager.arenaTowerData.SubTicket();

        GameStarter.instance.RestartGameForArenaTower(true);
    }

    public void OnBTNCallback_Close()
    {
        StopAllCoroutines();

        UIManager.instance.ShowUI_CombatField();
        PlayerInput.EnableInput();
    }

    public void OnBTNCallback_WatchVideo()
    {
        ADUtils.Event_OnVideoPlayResult += OnAdFinished;
        ADUtils.ShowAD(EnumDefine.ENUM_ADType.E_Video);
    }

    void OnAdFinished(EnumDefine.ENUM_VideoAD_Result result)
    {
        ADUtils.Event_OnVideoPlayResult -= OnAdFinished;
        if (result == EnumDefine.ENUM_VideoAD_Result.E_Suc)
        {
            // Clears the stored time string and saves it; the refresh then runs
            // RecalculateArenaTower on that cleared value.
            RuntimeDataManager.arenaTowerData.lastTimeArenaTower = string.Empty;
            RuntimeDataManager.arenaTowerData.SaveCurrentData();
            UpdateUI_ArenaTowerManager();
        }
        else
            SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Error");

        ADUtils.PrepareAD(EnumDefine.ENUM_ADType.E_Video);
    }

    public void OnBTNCallback_ShowRule()
    {
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Click");
        rulePanel.gameObject.SetActive(true);
        UIUtils.FitText2(rulePanel.transform.Find("Window/ruleText").GetComponent<Text>(), 48);
    }

    public void OnBTNCallback_HideRule()
    {
        SoundCue.PlayPrefabAndDestroy ("SFX/SFX_UI_General_Close");
        rulePanel.gameObject.SetActive(false);
    }
}
