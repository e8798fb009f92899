// Stand-in for Unity's animation classes: Animator, legacy Animation/AnimationState/AnimationClip holders, AnimationCurve.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>
        /// Nothing is animated.
        /// </summary>
        public void Play(string stateName)
        {
        }
    }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class TrackedReference
    {
    }

    /// <summary>
    /// A clip's state in an Animation; its time runs on from when it was played (scaled time, speed).
    /// </summary>
    [Serializable]
    public sealed class AnimationState : TrackedReference
    {
        bool m_Enabled;
        float m_Time;
        float m_SetAt;

        internal AnimationState(AnimationClip clip, string name)
        {
            this.clip = clip;
            this.name = name;
        }

        public AnimationClip clip { get; private set; }
        public string name { get; set; }
        public int layer { get; set; }
        public float speed { get; set; } = 1f;

        public float length
        {
            get { return clip != null ? clip.length : 0f; }
        }

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Time = time;
                m_SetAt = Time.time;
                m_Enabled = value;
            }
        }

        public float time
        {
            get { return m_Enabled ? m_Time + (Time.time - m_SetAt) * speed : m_Time; }
            set
            {
                m_Time = value;
                m_SetAt = Time.time;
            }
        }

        // Playing until the clip has run its length (a clip of no length plays on).
        internal bool playing
        {
            get
            {
                return m_Enabled && (length <= 0f || time < length);
            }
        }

        internal void Start()
        {
            m_Enabled = true;
            time = 0f;
        }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> m_States = new List<AnimationState>();

        public AnimationState this[string name]
        {
            get { return m_States.Find(s => s.name == name); }
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState s = this[name];
            return s != null ? s.clip : null;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) return;
            m_States.RemoveAll(s => s.name == newName);
            m_States.Add(new AnimationState(clip, newName));
        }

        public bool isPlaying
        {
            get { return m_States.Exists(s => s.playing); }
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = this[name];
            return s != null && s.playing;
        }

        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null) return false;
            foreach (AnimationState s in m_States)
            {
                if (s != state && s.layer == state.layer) s.enabled = false;
            }
            state.Start();
            return true;
        }

        public void CrossFade(string animation, float fadeLength)
        {
            Play(animation);
        }

        public void Stop()
        {
            foreach (AnimationState s in m_States)
            {
                s.enabled = false;
                s.time = 0f;
            }
        }

        public void Stop(string name)
        {
            AnimationState s = this[name];
            if (s == null) return;
            s.enabled = false;
            s.time = 0f;
        }

        public IEnumerator GetEnumerator()
        {
            return m_States.ToArray().GetEnumerator();
        }
    }

    /// <summary>
    /// A tween's curve; the views carry none, so a tween's progress is never shaped by one here.
    /// </summary>
    [Serializable]
    public class AnimationCurve
    {
    }
}
