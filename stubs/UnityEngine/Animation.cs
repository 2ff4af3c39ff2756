// Stand-in for Unity's Animator and legacy Animation: they hold the state asked for; no clips run (animation data is art).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }

    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }
    public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        public float normalizedTime;
        public float length;
        public float speed;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, AnimatorStateInfo> layers = new Dictionary<int, AnimatorStateInfo>();

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            int l = layer < 0 ? 0 : layer;
            var s = new AnimatorStateInfo { m_Name = stateName, length = 1f, speed = 1f };
            s.normalizedTime = float.IsNegativeInfinity(normalizedTime) ? (layers.TryGetValue(l, out var cur) && cur.m_Name == stateName ? cur.normalizedTime : 0f) : normalizedTime;
            layers[l] = s;
        }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float time;
        public bool enabled;
        public float weight;
    }

    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();

        public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }

        public void AddClip(AnimationClip clip, string newName) { RemoveClip(newName); states.Add(new AnimationState { name = newName, clip = clip }); }
        public void RemoveClip(string clipName) { states.RemoveAll(s => s.name == clipName); }

        public bool Play(string animation)
        {
            var st = this[animation];
            // An unknown name adds a blank clip and Play always returns true, unlike Unity, which
            // returns false when no clip of that name exists.
            if (st == null) { AddClip(new AnimationClip { name = animation }, animation); st = this[animation]; }
            foreach (var s in states) s.enabled = false;
            st.enabled = true; st.time = 0f; st.weight = 1f;
            return true;
        }
        public IEnumerator GetEnumerator() { return states.GetEnumerator(); }
    }
}
