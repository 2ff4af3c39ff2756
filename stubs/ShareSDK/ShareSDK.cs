// Stand-in for ShareSDK for Unity (cn.sharesdk.unity3d): sign-in and share succeed through the real callbacks on a later frame; no network.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType
    {
        Unknown = 0, SinaWeibo = 1, TencentWeibo = 2, DouBan = 5, QZone = 6, Renren = 7, Kaixin = 8, Facebook = 10,
        Twitter = 11, YinXiang = 12, GooglePlus = 14, Instagram = 15, LinkedIn = 16, Tumblr = 17, Mail = 18, SMS = 19,
        WeChat = 22, WeChatMoments = 23, QQ = 24, Pinterest = 30, WeChatFavorites = 37, Line = 42, WhatsApp = 43,
        FacebookMessenger = 46, Any = 99
    }

    public enum ResponseState { Begin = 0, Success = 1, Fail = 2, Cancel = 3 }

    public class ContentType
    {
        public const int Auto = 0, Text = 1, Image = 2, Webpage = 4, Music = 5, Video = 6, App = 7, File = 8, Emoji = 9;
    }

    public class ShareContent
    {
        public readonly Hashtable shareParams = new Hashtable();
        public void SetTitle(string title) { shareParams["title"] = title; }
        public void SetText(string text) { shareParams["text"] = text; }
        public void SetUrl(string url) { shareParams["url"] = url; }
        public void SetImageUrl(string imageUrl) { shareParams["imageUrl"] = imageUrl; }
        public void SetTitleUrl(string titleUrl) { shareParams["titleUrl"] = titleUrl; }
        public void SetSite(string site) { shareParams["site"] = site; }
        public void SetSiteUrl(string siteUrl) { shareParams["siteUrl"] = siteUrl; }
        public void SetComment(string comment) { shareParams["comment"] = comment; }
        public void SetShareType(int shareType) { shareParams["type"] = shareType; }
    }

    public class ShareSDK : MonoBehaviour
    {
        public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

        public EventHandler authHandler;
        public EventHandler shareHandler;

        int reqID;
        readonly Dictionary<PlatformType, Hashtable> authorized = new Dictionary<PlatformType, Hashtable>();

        Hashtable User(PlatformType platform)
        {
            string id = SystemInfo.deviceUniqueIdentifier + "_" + (int)platform;
            Hashtable user = new Hashtable();
            user["userID"] = id;
            user["openid"] = id;
            user["unionid"] = id;
            user["nickname"] = "Player_" + SystemInfo.deviceUniqueIdentifier.Substring(0, System.Math.Min(6, SystemInfo.deviceUniqueIdentifier.Length));
            user["token"] = "token_" + id;
            return user;
        }

        int Answer(EventHandler handler, PlatformType platform, Hashtable data)
        {
            int id = ++reqID;
            // Every request is reported as Success; unlike the real SDK, this stub never reports
            // Fail or Cancel.
            ServiceAnswers.Later(() => { if (handler != null) handler(id, ResponseState.Success, platform, data); });
            return id;
        }

        public int Authorize(PlatformType platform)
        {
            Hashtable user = User(platform);
            authorized[platform] = user;
            return Answer(authHandler, platform, user);
        }

        public Hashtable GetAuthInfo(PlatformType platform)
        {
            Hashtable user;
            return authorized.TryGetValue(platform, out user) ? new Hashtable(user) : new Hashtable();
        }

        public int ShareContent(PlatformType platform, ShareContent content)
        {
            // The content is ignored, so nothing is posted as the real SDK would, and the handler
            // gets an empty table.
            return Answer(shareHandler, platform, new Hashtable());
        }
    }
}
