// Stand-in for the TalkingData analytics SDK and the game's thin wrapper of it: each event is recorded with Debug.Log.
using UnityEngine;

/// <summary>
/// Each wrapper method gives Send a fixed event name and its arguments, which are logged joined by
/// commas and never sent anywhere.
/// </summary>
public static class TalkingDataUtils
{
    static void Send(string eventName, params object[] values)
    {
        Debug.Log("TalkingData : " + eventName + (values.Length > 0 ? " : " + string.Join(", ", values) : ""));
    }

    public static void SendData_StatisticsInit() { Send("StatisticsInit"); }
    public static void SendData_EnterHall() { Send("EnterHall"); }
    public static void SendData_ExitHall() { Send("ExitHall"); }
    public static void SendData_AddSoul_DailyGift(int soul) { Send("AddSoul_DailyGift", soul); }
    public static void SendData_CombatFailed(string theme, string level) { Send("CombatFailed", theme, level); }
    public static void SendData_CostSoul(string item, int amount, int count) { Send("CostSoul", item, amount, count); }
    public static void SendData_Promotion_Status(int productId, string status) { Send("Promotion_Status", productId, status); }
    public static void SendData_PurchastStart(string orderTag, string productId, float price) { Send("PurchaseStart", orderTag, productId, price); }
}
