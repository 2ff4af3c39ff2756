/*
 * Wraps the ShareSDK component on GameStarter for social login and for sharing a link. InitSocial
 * caches that component and registers the two static result handlers. It has to run before
 * Authorize or ShareContent, or no result ever reaches this class. The static connecting flag
 * blocks new requests until a handler clears it. A successful login stores the platform user id
 * and nickname in the world save data. A successful share marks the share as done and adds 1000
 * soul, and each handler then hides its waiting panel.
 */
using System.Collections;
using UnityEngine;
using cn.sharesdk.unity3d;

public class SocialUserUtils
{
    /// <summary>
    /// Set when a login or share request is sent and cleared only by the two result handlers; while
    /// true, Authorize and ShareContent return without doing anything.
    /// </summary>
    private static bool connecting;

    private static ShareSDK _ssdk = null;

    /// <summary>
    /// Fetches the ShareSDK component from GameStarter.instance on first access and caches it in
    /// _ssdk.
    /// </summary>
    public static ShareSDK ssdk
    {
        get
        {
            if (_ssdk == null)
            {
                _ssdk = GameStarter.instance.GetComponent<ShareSDK>();
            }
            return _ssdk;
        }
    }

    public static void InitSocial()
    {
        // Reassigns _ssdk even when it is already cached, so the handlers are registered on the
        // current GameStarter's component.
        _ssdk = GameStarter.instance.GetComponent<ShareSDK>();
        // Without these assignments the handlers below never run, so connecting is never cleared
        // and every later request is ignored.
        ssdk.authHandler = OnAuthResultHandler;
        ssdk.shareHandler = OnShareResultHandler;
    }

    public static void Authorize(PlatformType type)
    {
        if (connecting)
        {
            return;
        }
        // Set before the SDK call so a second tap during the login flow is ignored.
        connecting = true;
        ssdk.Authorize(type);
    }

    private static void OnAuthResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        // Cleared first for every state, so a failed or cancelled login can be retried.
        connecting = false;
        Debug.Log("Auth : " + reqID + " :: " + state.ToString() + " :: " + type.ToString());

        if (state == ResponseState.Success)
        {
            // Facebook results are read from the "nickname" and "userID" keys, WeChat results from
            // "nickname" and "openid"; other platforms store nothing but still close the hint
            // panel.
            if (type == PlatformType.Facebook || type == PlatformType.FacebookMessenger)
            {
                string nickname = (string)result["nickname"];
                string userID = (string)result["userID"];
                RuntimeDataManager.worldData.SetBundleID(type, userID, nickname);
            }
            else if (type == PlatformType.WeChat || type == PlatformType.WeChatFavorites || type == PlatformType.WeChat || type == PlatformType.WeChatMoments)
            {
                string nickname = (string)result["nickname"];
                string openID = (string)result["openid"];
                RuntimeDataManager.worldData.SetBundleID(type, openID, nickname);
            }

            if (UIManager.instance.saveDataHintPanel.gameObject.activeSelf)
            {
                UIManager.instance.saveDataHintPanel.OnBTNCallback_CloseAuthHintPanel();
            }
        }
        else if (state == ResponseState.Fail)
        {
            Debug.Log("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            Debug.Log("cancel !");
        }

        // The waiting overlay is hidden whatever the outcome.
        UIManager.instance.saveDataHintPanel.socialWaitingPanel.gameObject.SetActive(false);
    }

    public static void ShareContent(PlatformType type)
    {
        if (connecting)
        {
            return;
        }
        // The reward is one-time: once a successful share sets isShared, later calls do nothing.
        if (RuntimeDataManager.worldData.isShared)
        {
            return;
        }

        // The shared link depends on the language: simplified Chinese users get a different page
        // from everyone else.
        string url = "https://game-site.example/index";
        if (Config.USERLANGUAGE == EnumDefine.ENUM_Lanaguage.E_ZHCN)
        {
            url = "https://www.taptap.com/app/APP_ID";
        }

        cn.sharesdk.unity3d.ShareContent content = new cn.sharesdk.unity3d.ShareContent();
        content.SetTitle(StaticDataManager.languageLib.GetLanaguage("uiText_Title"));
        content.SetImageUrl("https://img.tapimg.com/market/lcs/ICON_ID_360.png?imageView2/1/w/256/q/40/interlace/1/ignore-error/1");
        content.SetTitleUrl(url);
        content.SetSiteUrl(url);
        content.SetUrl(url);
        content.SetComment(string.Empty);
        content.SetSite(url);
        content.SetShareType(ContentType.Webpage);
        ssdk.ShareContent(type, content);
        // Blocks further share or login requests until OnShareResultHandler runs.
        connecting = true;
    }

    private static void OnShareResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        connecting = false;
        Debug.Log("Share : " + reqID + " :: " + state.ToString() + " :: " + type.ToString() + " :: " + MiniJSON.jsonEncode(result));

        if (state == ResponseState.Success)
        {
            // Marked shared before the reward is given; for example, 250 soul becomes 1250 and is
            // passed to SetCurSoul with true.
            RuntimeDataManager.worldData.SetIsShared();
            int soul = RuntimeDataManager.worldData.curMainPlayerSoul;
            soul += 1000;
            RuntimeDataManager.worldData.SetCurSoul(soul, true);

            if (UIManager.instance.titlePanel.gameObject.activeSelf)
            {
                UIManager.instance.titlePanel.ShowUI_ShareReward();
            }
        }
        else if (state == ResponseState.Fail)
        {
            Debug.Log("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
        }

        // The title screen's waiting panel is hidden after any outcome, but only while the title
        // panel is active.
        if (UIManager.instance.titlePanel.gameObject.activeSelf)
        {
            UIManager.instance.titlePanel.HideSocialWaitingPanel();
        }
    }
}
