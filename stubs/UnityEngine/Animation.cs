// Stand-in for the Unity engine's legacy animation (Animation, AnimationState, AnimationClip, AnimationEvent) and
// Animator. Nothing moves: states keep their time, which the player loop advances (Animation.UpdateAll), so clips end
// and their events reach the object's scripts as in the engine. A clip that the missing art would hold is a blank one
// of length 0, made when first asked for.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8,
    }

    public enum AnimationCullingType
    {
        AlwaysAnimate = 0,
        BasedOnRenderers = 1,
    }

    public class TrackedReference
    {
    }

    public class Motion : Object
    {
    }

    public sealed class AnimationEvent
    {
        public string functionName { get; set; } = "";
        public float time { get; set; }
    }

    public sealed class AnimationClip : Motion
    {
        internal readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();

        public float length { get; set; }
        public WrapMode wrapMode { get; set; }

        public void AddEvent(AnimationEvent evt)
        {
            m_Events.Add(evt);
        }
    }

    // Serializable so that an instantiated Animation gets states of its own.
    [Serializable]
    public sealed class AnimationState : TrackedReference
    {
        internal bool m_Started;

        public string name { get; set; }
        public AnimationClip clip { get; internal set; }
        public bool enabled { get; set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public WrapMode wrapMode { get; set; }

        public float length
        {
            get { return clip != null ? clip.length : 0f; }
        }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        private static readonly List<Animation> s_Playing = new List<Animation>();

        private readonly List<AnimationState> m_States = new List<AnimationState>();
        private readonly List<string> m_Queue = new List<string>();
        private AnimationClip m_Clip;

        public WrapMode wrapMode { get; set; }
        public AnimationCullingType cullingType { get; set; }

        public AnimationClip clip
        {
            get { return m_Clip; }
            set
            {
                m_Clip = value;
                if (value != null && Find(value.name) == null)
                {
                    AddClip(value, value.name);
                }
            }
        }

        public AnimationState this[string name]
        {
            // An unknown name gets a new state with a blank clip of length 0 here, where Unity
            // returns null.
            get { return State(name); }
        }

        public IEnumerator GetEnumerator()
        {
            return new List<AnimationState>(m_States).GetEnumerator();
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationState s = Find(newName);
            if (s == null)
            {
                s = new AnimationState();
                s.name = newName;
                m_States.Add(s);
            }
            s.clip = clip;
        }

        public AnimationClip GetClip(string name)
        {
            // For an unknown name this adds a blank state and returns its clip, where Unity
            // returns null.
            return State(name).clip;
        }

        private AnimationState Find(string name)
        {
            foreach (AnimationState s in m_States)
            {
                if (s.name == name)
                {
                    return s;
                }
            }
            return null;
        }

        // The state named so, with a blank clip if the art would have held it.
        private AnimationState State(string name)
        {
            AnimationState s = Find(name);
            if (s == null)
            {
                AnimationClip c = new AnimationClip();
                c.name = name;
                AddClip(c, name);
                s = Find(name);
            }
            return s;
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in m_States)
                {
                    if (s.enabled)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = Find(name);
            return s != null && s.enabled;
        }

        public bool Play()
        {
            if (m_Clip == null)
            {
                return false;
            }
            return Play(m_Clip.name);
        }

        public bool Play(string animation)
        {
            AnimationState s = State(animation);
            foreach (AnimationState other in m_States)
            {
                other.enabled = false;
            }
            m_Queue.Clear();
            s.enabled = true;
            s.time = 0f;
            s.m_Started = false;
            if (!s_Playing.Contains(this))
            {
                s_Playing.Add(this);
            }
            // This always returns true, even when the state only has a blank clip. Unity returns
            // false when there is nothing to play.
            return true;
        }

        public void CrossFade(string animation)
        {
            // There is no blending here: the named state starts at once and every other state
            // stops, as with Play. Unity fades over 0.3 seconds by default.
            Play(animation);
        }

        // Starts when what plays now has ended.
        public AnimationState PlayQueued(string animation)
        {
            if (isPlaying)
            {
                m_Queue.Add(animation);
            }
            else
            {
                Play(animation);
            }
            return State(animation);
        }

        public AnimationState CrossFadeQueued(string animation)
        {
            return PlayQueued(animation);
        }

        public void Stop()
        {
            foreach (AnimationState s in m_States)
            {
                s.enabled = false;
                s.time = 0f;
            }
            m_Queue.Clear();
        }

        public void Stop(string name)
        {
            AnimationState s = Find(name);
            if (s != null)
            {
                s.enabled = false;
                s.time = 0f;
            }
        }

        // Called by the player loop once a frame.
        internal static void UpdateAll(float deltaTime)
        {
            foreach (Animation a in s_Playing.ToArray())
            {
                if (a == null)
                {
                    s_Playing.Remove(a);
                    continue;
                }
                if (!a.isActiveAndEnabled)
                {
                    continue;
                }
                a.Advance(deltaTime);
                if (!a.isPlaying && a.m_Queue.Count == 0)
                {
                    s_Playing.Remove(a);
                }
            }
        }

        private void Advance(float deltaTime)
        {
            foreach (AnimationState s in m_States.ToArray())
            {
                if (!s.enabled)
                {
                    continue;
                }
                float from = s.time;
                bool first = !s.m_Started;
                s.m_Started = true;
                s.time += deltaTime * s.speed;
                WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : (wrapMode != WrapMode.Default ? wrapMode : (s.clip != null ? s.clip.wrapMode : WrapMode.Default));
                bool loops = mode == WrapMode.Loop || mode == WrapMode.PingPong;
                if (s.clip != null)
                {
                    foreach (AnimationEvent e in s.clip.m_Events.ToArray())
                    {
                        if ((first ? e.time >= from : e.time > from) && e.time <= s.time)
                        {
                            gameObject.SendMessage(e.functionName, SendMessageOptions.DontRequireReceiver);
                        }
                    }
                }
                if (s.time >= s.length && s.speed >= 0f)
                {
                    if (loops)
                    {
                        // PingPong wraps back to the start the same way as Loop, where Unity plays
                        // every second pass backward. For example, with length 2 and time 2.5 the
                        // state goes on from 0.5.
                        s.time = s.length > 0f ? s.time % s.length : 0f;
                        s.m_Started = false;
                    }
                    else if (mode != WrapMode.ClampForever)
                    {
                        s.enabled = false;
                        s.time = 0f;
                    }
                }
            }
            if (!isPlaying && m_Queue.Count > 0)
            {
                string next = m_Queue[0];
                m_Queue.RemoveAt(0);
                List<string> rest = new List<string>(m_Queue);
                Play(next);
                m_Queue.AddRange(rest);
            }
        }
    }

    public class Animator : Behaviour
    {
        private string m_State;

        public float speed { get; set; } = 1f;

        /// <summary>
        /// Only the state name is kept and nothing is evaluated. The layer and normalizedTime
        /// arguments are ignored, unlike in Unity's Animator.
        /// </summary>
        public void Play(string stateName)
        {
            m_State = stateName;
        }

        public void Play(string stateName, int layer)
        {
            m_State = stateName;
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_State = stateName;
        }
    }
}
