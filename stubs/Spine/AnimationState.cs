// Stand-in for the Spine 3.x runtime (spine-csharp): animation data is art, so every animation is a blank one of a fixed short length that completes and raises no events.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public static float BlankDuration = 0.5f;
        public string name;
        public float duration;

        public Animation(string name, float duration)
        {
            this.name = name;
            this.duration = duration;
        }
    }

    public class EventData
    {
        public string name;
        public string Name { get { return name; } }
        public int Int;
        public float Float;
        public string String;

        public EventData(string name)
        {
            this.name = name;
        }
    }

    public class Event
    {
        public EventData Data;
        public float Time;
        public int Int;
        public float Float;
        public string String;

        public Event(float time, EventData data)
        {
            Time = time;
            Data = data;
            Int = data.Int;
            Float = data.Float;
            String = data.String;
        }

        public override string ToString()
        {
            return Data.Name;
        }
    }

    public class TrackEntry
    {
        public Animation animation;
        public TrackEntry next;
        public int trackIndex;
        public bool loop;
        public float delay, trackTime, trackLast, timeScale = 1;
        public bool IsComplete { get { return trackTime >= animation.duration; } }

        public event AnimationState.TrackEntryDelegate Start, Interrupt, End, Dispose, Complete;
        public event AnimationState.TrackEntryEventDelegate Event;

        internal void OnStart() { if (Start != null) Start(this); }
        internal void OnInterrupt() { if (Interrupt != null) Interrupt(this); }
        internal void OnEnd() { if (End != null) End(this); }
        internal void OnDispose() { if (Dispose != null) Dispose(this); }
        internal void OnComplete() { if (Complete != null) Complete(this); }
        internal void OnEvent(Event e) { if (Event != null) Event(this, e); }

        public override string ToString()
        {
            return animation == null ? "<none>" : animation.name;
        }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        public event TrackEntryDelegate Start, Interrupt, End, Dispose, Complete;
        public event TrackEntryEventDelegate Event;

        readonly List<TrackEntry> tracks = new List<TrackEntry>();
        readonly Queue<Action> queue = new Queue<Action>();
        bool draining;
        public float timeScale = 1;
        public SkeletonData data;

        public AnimationState(SkeletonData data)
        {
            // A null data is replaced by a new SkeletonData here, where the Spine runtime throws
            // ArgumentNullException.
            this.data = data ?? new SkeletonData();
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            return SetAnimation(trackIndex, data.FindAnimation(animationName), loop);
        }

        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            if (animation == null) throw new ArgumentNullException("animation");
            TrackEntry current = GetCurrent(trackIndex);
            if (current != null) DisposeNext(current);
            TrackEntry entry = new TrackEntry { animation = animation, trackIndex = trackIndex, loop = loop };
            SetCurrent(trackIndex, entry);
            Drain();
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            return AddAnimation(trackIndex, data.FindAnimation(animationName), loop, delay);
        }

        public TrackEntry AddAnimation(int trackIndex, Animation animation, bool loop, float delay)
        {
            if (animation == null) throw new ArgumentNullException("animation");
            TrackEntry entry = new TrackEntry { animation = animation, trackIndex = trackIndex, loop = loop };
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null)
            {
                entry.delay = Math.Max(delay, 0);
                SetCurrent(trackIndex, entry);
                Drain();
                return entry;
            }
            while (last.next != null) last = last.next;
            if (delay <= 0)
            {
                float duration = last.animation.duration;
                if (duration != 0) delay += last.loop ? duration * (1 + (int)(last.trackTime / duration)) : Math.Max(duration, last.trackTime);
                else delay = last.trackTime;
            }
            entry.delay = delay;
            last.next = entry;
            return entry;
        }

        public void Update(float delta)
        {
            delta *= timeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry current = tracks[i];
                if (current == null) continue;
                float currentDelta = delta * current.timeScale;
                if (current.delay > 0)
                {
                    current.delay -= currentDelta;
                    if (current.delay > 0) continue;
                    currentDelta = -current.delay;
                    current.delay = 0;
                }
                current.trackLast = current.trackTime;
                current.trackTime += currentDelta;
                float duration = current.animation.duration;
                bool complete = current.loop
                    ? duration == 0 || (int)(current.trackLast / duration) < (int)(current.trackTime / duration)
                    : current.trackLast < duration && current.trackTime >= duration;
                // Complete is raised from Update in this stub, which has no Apply; Spine queues
                // complete and timeline events while Apply poses the skeleton.
                if (complete) Enqueue(current, (s, e) => { e.OnComplete(); if (s.Complete != null) s.Complete(e); });
                TrackEntry next = current.next;
                if (next != null && current.trackTime >= next.delay)
                {
                    float carry = current.trackTime - next.delay;
                    current.next = null;
                    next.delay = 0;
                    SetCurrent(i, next);
                    next.trackTime = carry * next.timeScale;
                }
            }
            Drain();
        }

        /// <summary>
        /// Spine has no such method; there, events come from event timelines while Apply runs.
        /// </summary>
        public void RaiseEvent(int trackIndex, Event e)
        {
            TrackEntry entry = GetCurrent(trackIndex) ?? new TrackEntry { animation = new Animation("", 0), trackIndex = trackIndex };
            Enqueue(entry, (s, t) => { t.OnEvent(e); if (s.Event != null) s.Event(t, e); });
            Drain();
        }

        void SetCurrent(int index, TrackEntry entry)
        {
            while (tracks.Count <= index) tracks.Add(null);
            TrackEntry from = tracks[index];
            tracks[index] = entry;
            // The replaced entry gets interrupt, end and dispose at once here; Spine raises
            // interrupt now but keeps the old entry as the one being mixed from, and raises end
            // and dispose only when that mix is over.
            if (from != null)
            {
                Enqueue(from, (s, e) => { e.OnInterrupt(); if (s.Interrupt != null) s.Interrupt(e); });
                Enqueue(from, (s, e) => { e.OnEnd(); if (s.End != null) s.End(e); });
                Enqueue(from, (s, e) => { e.OnDispose(); if (s.Dispose != null) s.Dispose(e); });
            }
            Enqueue(entry, (s, e) => { e.OnStart(); if (s.Start != null) s.Start(e); });
        }

        void DisposeNext(TrackEntry entry)
        {
            for (TrackEntry next = entry.next; next != null; next = next.next)
            {
                Enqueue(next, (s, e) => { e.OnDispose(); if (s.Dispose != null) s.Dispose(e); });
            }
            entry.next = null;
        }

        void Enqueue(TrackEntry entry, Action<AnimationState, TrackEntry> raise)
        {
            queue.Enqueue(() => raise(this, entry));
        }

        void Drain()
        {
            if (draining) return;
            draining = true;
            try { while (queue.Count > 0) queue.Dequeue()(); }
            finally { draining = false; queue.Clear(); }
        }
    }
}
