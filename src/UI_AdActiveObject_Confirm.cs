/*
 * Offers the player two ways to confirm an action, watching a video ad or paying a soul price, and
 * reports the outcome through the bool callback given to Init_AdActiveObject_Confirm. Watching
 * stops input, pauses time, fades out the music and shows a loading view. OnVundleAdFinished
 * undoes those steps, reports the result and clears the callback, whether the video ended, timed
 * out or the panel was closed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UI_AdActiveObject_Confirm : MonoBehaviour
{   
    public GameObject confirmRoot;
    public GameObject loadingRoot;
    public Text soulPriceText;

    public GameObject adEnableGO;
    public GameObject adDisableGO;


    private int soulPrice;

    private CombatRole_Player activePlayer;

    private Action<bool> resultCallback;
    private float loadingADDelay = 10;
    private float curLoadingDelay = 10;

    void Update()
    {
        adEnableGO.SetActive(ADUtils.IsADPrepared(EnumDefine.ENUM_ADType.E_Video));
        adDisableGO.SetActive(!ADUtils.IsADPrepared(EnumDefine.ENUM_ADType.E_Video));
        // The timeout counts down only while the loading view is up. After it fires, the delay
        // stays negative, so it does not fire again until ShowLoadingAD resets it.
        if (loadingRoot.activeInHierarchy && curLoadingDelay > 0)
        {
            curLoadingDelay -= Time.deltaTime;

            if (curLoadingDelay < 0)
            {
                OnVundleAdFinished(false);
            }
        }
    }

    public void Init_AdActiveObject_Confirm(CombatRole_Player player, int price, Action<bool> resultcb)
    {
        activePlayer = player;
        soulPrice = price;
        resultCallback = resultcb;

        confirmRoot.SetActive(true);
        loadingRoot.SetActive(false);

        soulPriceText.text = soulPrice.ToString();

    }

    public void ONBTNCallback_WatchAD()
    {
		PlayerInput.DisableInput ();
		TimeManager.SetTimeScale (0);
		BGMManager.instance.FadeBGM(0, 0.2f);
		ShowLoadingAD ();
		ADUtils.Event_OnVideoPlayResult += OnVideoPlayResult;
		ADUtils.ShowAD (EnumDefine.ENUM_ADType.E_Video);

		SoundCue.PlayPrefabAndDestroy ("SFX/SFX_UI_General_Click");
    }

	void OnVideoPlayResult(EnumDefine.ENUM_VideoAD_Result result)
	{
		// Unsubscribes on the first result. If a timeout or a close has already cleared the
		// callback, a late result is ignored.
		ADUtils.Event_OnVideoPlayResult -= OnVideoPlayResult;
		if (resultCallback != null)
			OnVundleAdFinished (result == EnumDefine.ENUM_VideoAD_Result.E_Suc);
	}

    public void ONBTNCallback_PaySoul()
    {

        bool hasEnoughSoul = activePlayer.soul >= soulPrice;

        if (hasEnoughSoul)
        {
            // The price is sent to all clients over the network as a negative soul adjustment.
            activePlayer.photonView.photonView.RPC("AdjustSoulNetwork", PhotonTargets.All, -soulPrice);

        }
        // When souls are short the callback receives false, the same result type the caller gets
        // for an unwatched ad.
        if (resultCallback != null)
            resultCallback(hasEnoughSoul);

        DisposeUI_AdActiveObject_Confirm();
        UIManager.instance.ShowUI_CombatField();

        // 如果没有钱，则提示不够钱
        if (!hasEnoughSoul)
            UIManager.instance.combatfieldPanel.bubbleConversationManager.AddBubbleForRole(activePlayer,
                StaticDataManager.languageLib.GetLanaguage("uiText_System_NotEnoughSoul"), 500, 2f);

        SoundCue.PlayPrefabAndDestroy ("SFX/SFX_UI_General_Click");
    }

    public void ONBTNCallback_Close()
    {
        OnVundleAdFinished(false);
		SoundCue.PlayPrefabAndDestroy ("SFX/SFX_UI_General_Close");

    }

	/// <summary>
	///回掉函数
    /// </summary>
	public void OnVundleAdFinished(bool isWatched)
	{
		Debug.Log ("OnVungleAdFinshed :: " + isWatched);
		PlayerInput.EnableInput ();
		TimeManager.SetTimeScale (1);
		BGMManager.instance.FadeBGM (1, 0.2f);
		UIManager.instance.ShowUI_CombatField ();

		if (resultCallback != null)
			resultCallback (isWatched);


        DisposeUI_AdActiveObject_Confirm();

		UIManager.instance.ShowUI_CombatField();
	}


    private void DisposeUI_AdActiveObject_Confirm()
    {
        // The large price makes a later pay press fail its check for any soul total below it, and
        // the null callback blocks any further reports.
        soulPrice = 9999999;
        resultCallback= null;
    }


    private void ShowLoadingAD()
    {
        confirmRoot.gameObject.SetActive(false);
        loadingRoot.gameObject.SetActive(true);
        curLoadingDelay = loadingADDelay;
    }

    private void HideLoadingAD()
    {
        loadingRoot.gameObject.SetActive(false);
    }


}
