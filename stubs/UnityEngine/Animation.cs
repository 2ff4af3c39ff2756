// Stand-in for Unity's Animator and legacy Animation: they hold the state asked for; no clips run (animation data is art).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }
    public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        public float normalizedTime;
        public float length;
        public float speed;
        public bool loop;
        public int fullPathHash { get { return Animator.StringToHash(m_Name ?? ""); } }
        public int shortNameHash { get { return fullPathHash; } }
        public bool IsName(string name) { return m_Name == name; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        readonly Dictionary<int, AnimatorStateInfo> layers = new Dictionary<int, AnimatorStateInfo>();
        public float speed = 1f;
        public RuntimeAnimatorController runtimeAnimatorController;
        public AnimatorUpdateMode updateMode;
        public AnimatorCullingMode cullingMode;
        public bool applyRootMotion;

        public static int StringToHash(string name)
        {
            unchecked { int h = 5381; foreach (char c in name) h = h * 33 + c; return h; }
        }

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            int l = layer < 0 ? 0 : layer;
            var s = new AnimatorStateInfo { m_Name = stateName, length = 1f, speed = 1f };
            s.normalizedTime = float.IsNegativeInfinity(normalizedTime) ? (layers.TryGetValue(l, out var cur) && cur.m_Name == stateName ? cur.normalizedTime : 0f) : normalizedTime;
            layers[l] = s;
        }
        public void CrossFade(string stateName, float normalizedTransitionDuration) { Play(stateName); }
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer) { Play(stateName, layer); }
        public void Rebind() { layers.Clear(); }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return layers.TryGetValue(layerIndex, out var s) ? s : default(AnimatorStateInfo); }

        T Get<T>(string name) { return parameters.TryGetValue(StringToHash(name), out var v) && v is T t ? t : default(T); }
        public void SetTrigger(string name) { parameters[StringToHash(name)] = true; }
        public void ResetTrigger(string name) { parameters[StringToHash(name)] = false; }
        public void SetBool(string name, bool value) { parameters[StringToHash(name)] = value; }
        public bool GetBool(string name) { return Get<bool>(name); }
        public void SetInteger(string name, int value) { parameters[StringToHash(name)] = value; }
        public int GetInteger(string name) { return Get<int>(name); }
        public void SetFloat(string name, float value) { parameters[StringToHash(name)] = value; }
        public float GetFloat(string name) { return Get<float>(name); }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float speed = 1f;
        public float time;
        public bool enabled;
        public float weight;
        public WrapMode wrapMode;
        public float length { get { return clip != null ? clip.length : 0f; } }
        public float normalizedTime { get { return length > 0 ? time / length : 0f; } set { time = value * length; } }
    }

    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;

        public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
        public bool isPlaying { get { return states.Exists(s => s.enabled); } }
        public bool IsPlaying(string name) { var s = this[name]; return s != null && s.enabled; }

        public void AddClip(AnimationClip clip, string newName) { RemoveClip(newName); states.Add(new AnimationState { name = newName, clip = clip }); }
        public void RemoveClip(string clipName) { states.RemoveAll(s => s.name == clipName); }
        public AnimationClip GetClip(string name) { return this[name]?.clip; }
        public int GetClipCount() { return states.Count; }

        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(string animation)
        {
            var st = this[animation];
            if (st == null) { AddClip(new AnimationClip { name = animation }, animation); st = this[animation]; }
            foreach (var s in states) s.enabled = false;
            st.enabled = true; st.time = 0f; st.weight = 1f;
            return true;
        }
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void Stop() { foreach (var s in states) { s.enabled = false; s.time = 0f; } }
        public void Stop(string name) { var s = this[name]; if (s != null) { s.enabled = false; s.time = 0f; } }
        public IEnumerator GetEnumerator() { return states.GetEnumerator(); }
    }
}
