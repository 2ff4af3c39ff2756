// Stand-in for spine-unity 3.x SkeletonAnimation: drives the blank animations each frame; RaiseEvent is a stand-in-only way to raise a named Spine event.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset
    {
        public string name = "";
        SkeletonData skeletonData;

        public SkeletonData GetSkeletonData(bool quiet)
        {
            // The quiet flag is ignored and no skeleton file is read: this always returns one
            // lazily made empty SkeletonData, unlike spine-unity, which loads it from the asset.
            return skeletonData ?? (skeletonData = new SkeletonData { name = name });
        }
    }

    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset = new SkeletonDataAsset();
        public string initialSkinName;
        public bool loop;
        public float timeScale = 1;
        [SerializeField] string _animationName;
        [System.NonSerialized] Spine.AnimationState _state;
        [System.NonSerialized] Skeleton _skeleton;

        public Spine.AnimationState state { get { Initialize(false); return _state; } }
        public Skeleton skeleton { get { Initialize(false); return _skeleton; } }

        public virtual void Initialize(bool overwrite)
        {
            if (_state != null && !overwrite) return;
            if (skeletonDataAsset == null) skeletonDataAsset = new SkeletonDataAsset();
            SkeletonData data = skeletonDataAsset.GetSkeletonData(false);
            _skeleton = new Skeleton(data);
            if (!string.IsNullOrEmpty(initialSkinName) && initialSkinName != "default") _skeleton.SetSkin(initialSkinName);
            _state = new Spine.AnimationState(data);
            if (!string.IsNullOrEmpty(_animationName)) _state.SetAnimation(0, _animationName, loop);
        }

        protected virtual void Awake()
        {
            Initialize(false);
        }

        protected virtual void Update()
        {
            if (_state == null) return;
            float delta = Time.deltaTime * timeScale;
            _skeleton.Update(delta);
            _state.Update(delta);
        }

        public void RaiseEvent(string eventName, int intValue = 0, float floatValue = 0, string stringValue = null, int trackIndex = 0)
        {
            EventData data = new EventData(eventName) { Int = intValue, Float = floatValue, String = stringValue };
            state.RaiseEvent(trackIndex, new Event(0, data));
        }
    }
}
