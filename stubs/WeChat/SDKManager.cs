// Stand-in for the WeChat pay SDK bridge: every order goes Init -> Pay -> PayCancel on later frames; only a test may make the next one pay (Pay -> PaySucess -> QuerySuccess).
using System;

public enum CALLBACK { Init, Pay, PaySucess, PayFail, PayCancel, QuerySuccess, QueryFail }

public static class SDKManager
{
    // Tests only: the next order this stand-in answers is paid, then the flag clears.
    public static bool testPaysNext;
    public static event Action<CALLBACK, string> OnPayCallback;
    static string payingOrder;
    static int orderCount;

    static SDKManager() { UnityEngine.Engine.ResetHooks += () => payingOrder = null; }

    public static bool IsPaying()
    {
        return payingOrder != null;
    }

    public static string Pay(string productName, string price)
    {
        string outTradeNo = DateTime.Now.ToString("yyyyMMddHHmmss") + (++orderCount).ToString("0000");
        payingOrder = outTradeNo;
        bool pays = testPaysNext;
        testPaysNext = false;
        ServiceAnswers.Later(() => Answer(CALLBACK.Pay, outTradeNo));
        ServiceAnswers.Later(() => { if (pays) Answer(CALLBACK.PaySucess, outTradeNo); else { payingOrder = null; Answer(CALLBACK.PayCancel, outTradeNo); } }, 2);
        if (pays) ServiceAnswers.Later(() => { payingOrder = null; Answer(CALLBACK.QuerySuccess, outTradeNo); }, 3);
        return outTradeNo;
    }

    static void Answer(CALLBACK state, string outTradeNo)
    {
        if (OnPayCallback != null) OnPayCallback(state, outTradeNo);
    }
}
