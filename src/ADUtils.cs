using System;
using EnumDefine;

/// <summary>
/// The game's wrapper of the ad network: one placement per ENUM_ADType. A finished video is
/// reported through Event_OnVideoPlayResult; page ads report nothing.
/// </summary>
public static class ADUtils {
    public static event Action<ENUM_VideoAD_Result> Event_OnVideoPlayResult;

    public static void InitADUtils() {
        AdNetwork.Init();
        PrepareAD(ENUM_ADType.E_Video);
    }

    public static void PrepareAD(ENUM_ADType type) {
        AdNetwork.Prepare(type.ToString());
    }

    public static bool IsADPrepared(ENUM_ADType type) {
        return AdNetwork.IsReady(type.ToString());
    }

    public static void ShowAD(ENUM_ADType type) {
        AdNetwork.Show(type.ToString(), isCompleted => {
            if (type == ENUM_ADType.E_Video && Event_OnVideoPlayResult != null) {
                UnityEngine.Debug.Log("OnVungleAdFinshed : " + isCompleted);
                Event_OnVideoPlayResult(isCompleted ? ENUM_VideoAD_Result.E_Suc : ENUM_VideoAD_Result.E_Failed);
            }
        });
    }
}
