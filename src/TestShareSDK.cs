/*
 * A test screen for ShareSDK. Start takes the ShareSDK component on the same object and registers
 * the auth and share handlers, so the button callbacks work only after Start has run. The buttons
 * authorize with Facebook or WeChat, or share a fixed web page to Facebook or WeChat Moments. Each
 * result is printed to the console and appended to an on-screen log whose size grows with the
 * text.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using cn.sharesdk.unity3d;

public class TestShareSDK : MonoBehaviour
{
    public string logStr;
    public Text Log;
    public ShareSDK ssdk;

    void Start()
    {
        ssdk = gameObject.GetComponent<ShareSDK>();
        ssdk.authHandler = new ShareSDK.EventHandler(OnAuthResultHandler);
        ssdk.shareHandler = new ShareSDK.EventHandler(OnShareResultHandler);
    }


    public void OnBTNCallback_Login_Facebook()
    {
        // Completion is reported through authHandler, which was set in Start.
        ssdk.Authorize(PlatformType.Facebook);
    }

    public void OnBTNCallback_Login_Wechat()
    {
        ssdk.Authorize(PlatformType.WeChat);
    }


    public void OnBTNCallback_Share_Facebook()
    {
        ssdk.ShareContent(PlatformType.Facebook, CreateTestContent());
    }

    public void OnBTNCallback_Share_Wechat()
    {
        // The WeChat button shares to WeChat Moments rather than to a chat.
        ssdk.ShareContent(PlatformType.WeChatMoments, CreateTestContent());
    }


    ShareContent CreateTestContent()
    {
        // The test content is shared as a web page with fixed text, image, title and link.
        ShareContent content = new ShareContent();
        content.SetText("this is a test string.");
        content.SetImageUrl("http://images.example/test.jpg");
        content.SetTitle("test title");
        content.SetUrl("http://share.example/");
        content.SetShareType(ContentType.Webpage);
        return content;
    }


    //把回调结果追加到界面日志，并按文本高度调整大小
    void AppendLog(string title, int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        // Each result adds one line holding the title, request id, state, platform and the result
        // as JSON; logStr keeps the whole history.
        logStr += title + " : " + reqID + " :: " + state.ToString() + " :: " + type.ToString() + " :: " + MiniJSON.jsonEncode(result) + "\n";
        Log.text = logStr;

        Vector2 size = Log.rectTransform.sizeDelta;
        // The log and its parent are resized to the text's preferred height plus 100, so all lines
        // fit.
        size.y = Log.preferredHeight + 100f;
        Log.rectTransform.sizeDelta = size;
        Log.rectTransform.parent.GetComponent<RectTransform>().sizeDelta = size;
    }


    void PrintFailOrCancel(ResponseState state, Hashtable result)
    {
        // On failure, the stack and msg entries of the result table are printed. States other than
        // Fail and Cancel print nothing here.
        if (state == ResponseState.Fail)
        {
            print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            print("cancel !");
        }
    }


    void OnAuthResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        Debug.Log("Auth : " + reqID + " :: " + state.ToString() + " :: " + type.ToString() + " :: " + MiniJSON.jsonEncode(result));
        AppendLog("Auth", reqID, state, type, result);

        if (state == ResponseState.Success)
        {
            // A successful result may be null or empty, in which case only the platform is
            // printed.
            if (result != null && result.Count > 0)
            {
                print("authorize success !Platform :" + type + "result:" + MiniJSON.jsonEncode(result));
            }
            else
            {
                print("authorize success !Platform :" + type);
            }
        }
        else
        {
            PrintFailOrCancel(state, result);
        }
    }


    void OnGetUserInfoResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        Debug.Log("User Data : " + reqID + " :: " + state.ToString() + " :: " + type.ToString() + " :: " + MiniJSON.jsonEncode(result));
        AppendLog("User Data", reqID, state, type, result);

        if (state == ResponseState.Success)
        {
            print("get user info result :");
            print(MiniJSON.jsonEncode(result));
            // Also prints the stored auth info for the QQ platform, whichever platform answered.
            print("AuthInfo:" + MiniJSON.jsonEncode(ssdk.GetAuthInfo(PlatformType.QQ)));
            print("Get userInfo success !Platform :" + type);
        }
        else
        {
            PrintFailOrCancel(state, result);
        }
    }


    void OnShareResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        // Share results go only through AppendLog and print, with no separate Debug.Log line.
        AppendLog("Share Data", reqID, state, type, result);

        if (state == ResponseState.Success)
        {
            print("share successfully - share result :");
            print(MiniJSON.jsonEncode(result));
        }
        else
        {
            PrintFailOrCancel(state, result);
        }
    }
}
