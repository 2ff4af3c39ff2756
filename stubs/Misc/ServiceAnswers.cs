// Stand-in helper (no SDK of its own): outside services answer on a later frame, as their callbacks arrive in Unity.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ServiceAnswers : MonoBehaviour
{
    static ServiceAnswers runner;
    static long framesDone;
    readonly List<KeyValuePair<long, Action>> queue = new List<KeyValuePair<long, Action>>();

    public static void Later(Action answer, int frames = 1)
    {
        if (runner == null)
        {
            GameObject go = new GameObject("ServiceAnswers");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<ServiceAnswers>();
        }
        runner.queue.Add(new KeyValuePair<long, Action>(framesDone + Math.Max(frames, 1), answer));
    }

    void Update()
    {
        List<Action> due = new List<Action>();
        for (int i = 0; i < queue.Count; i++)
            if (queue[i].Key <= framesDone) { due.Add(queue[i].Value); queue.RemoveAt(i--); }
        foreach (Action a in due) a();
    }

    void LateUpdate()
    {
        framesDone++;
    }
}
