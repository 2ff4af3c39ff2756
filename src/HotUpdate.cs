using UnityEngine;

public class HotUpdate : MonoBehaviour {
    public static HotUpdate instance;
    public string platformIdx = Config.PLATFORM_OFFICAL;

    void Awake() {
        instance = this;
    }

    void Start() {
        if (platformIdx == Config.PLATFORM_MIGU) {
            MiGuSaveLoadUtils.GetOpenFrameChance();
        }
        if (platformIdx == Config.PLATFORM_IOS) {
            IAPUtils.InitIAPUtils();
        }
    }

    // The MiGu bridge answers off the main thread; its results are applied here, once a frame.
    void Update() {
        MiGuSaveLoadUtils.Update();
    }
}
