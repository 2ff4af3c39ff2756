using UnityEngine;

public class HotUpdate : MonoBehaviour {
    public static HotUpdate instance;
    public string platformIdx = Config.PLATFORM_OFFICAL;

    void Awake() {
        instance = this;
    }
}
