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
        /// <summary>
        /// Settable here; in Unity a clip's length is read-only, fixed by its content.
        /// </summary>
        public float length { get; set; }
    }

    /// <summary>
    /// A clip's state in an Animation; nothing advances its time.
    /// </summary>
    public sealed class AnimationState
    {
        internal AnimationState(AnimationClip clip, string name)
        {
            this.clip = clip;
            this.name = name;
        }

        public AnimationClip clip { get; private set; }
        public string name { get; set; }
        public int layer { get; set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public bool enabled { get; set; }

        public float length
        {
            get { return clip != null ? clip.length : 0f; }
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
            get { return m_States.Exists(s => s.enabled); }
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = this[name];
            return s != null && s.enabled;
        }

        /// <summary>
        /// Only enables the named state; Unity's CrossFade also fades out the other states on the
        /// same layer, which stay enabled here.
        /// </summary>
        public void CrossFade(string animation, float fadeLength)
        {
            AnimationState s = this[animation];
            if (s != null) s.enabled = true;
        }

        public void Stop()
        {
            foreach (AnimationState s in m_States)
            {
                s.enabled = false;
            }
        }

        public void Stop(string name)
        {
            AnimationState s = this[name];
            if (s != null) s.enabled = false;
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
