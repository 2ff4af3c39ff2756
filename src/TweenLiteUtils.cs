using UnityEngine;

/// <summary>
/// Tween runner singleton, created on first use and kept across scenes.
/// </summary>
public class TweenLiteUtils : MonoBehaviour
{
    static TweenLiteUtils _instance;
    public static TweenLiteUtils instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("TweenLiteUtils");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<TweenLiteUtils>();
            }
            return _instance;
        }
    }
}
