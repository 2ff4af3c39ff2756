// Stand-in for the video/page ad network SDK: a video is ready a frame after Prepare and is always watched to the end; page ads show nothing.
using System;
using System.Collections.Generic;

public static class AdNetwork
{
    public static bool initialized;
    static readonly HashSet<string> ready = new HashSet<string>();
    static readonly HashSet<string> loading = new HashSet<string>();

    static AdNetwork() { UnityEngine.Engine.ResetHooks += () => { initialized = false; ready.Clear(); loading.Clear(); }; }

    public static void Init()
    {
        initialized = true;
    }

    public static void Prepare(string placement)
    {
        if (ready.Contains(placement) || !loading.Add(placement)) return;
        ServiceAnswers.Later(() => { loading.Remove(placement); ready.Add(placement); });
    }

    public static bool IsReady(string placement)
    {
        return ready.Contains(placement);
    }

    public static void Show(string placement, Action<bool> onFinished)
    {
        bool wasReady = ready.Remove(placement);
        ServiceAnswers.Later(() => { if (onFinished != null) onFinished(wasReady); }, 2);
    }
}
