// Stand-in for Unity's Animation, AnimationState, AnimationClip, Animator and AudioClip (engine not available here): play state advancing with game time, no curves or sound.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; internal set; }
    }

    public sealed class AnimationState
    {
        float m_time, m_stamp;
        bool m_enabled;

        internal AnimationState(AnimationClip clip)
        {
            this.clip = clip;
        }

        public AnimationClip clip { get; private set; }

        public float length { get { return clip != null ? clip.length : 0f; } }

        // While enabled, time runs with game time.
        public float time
        {
            get { return m_enabled ? m_time + (Time.time - m_stamp) : m_time; }
            set { m_time = value; m_stamp = Time.time; }
        }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (value != m_enabled)
                {
                    float t = time;
                    m_enabled = value;
                    time = t;
                }
            }
        }
    }

    public sealed class Animation : Behaviour
    {
        Dictionary<string, AnimationState> m_states;
        int m_statesOf;

        public AnimationClip clip { get; set; }

        public bool playAutomatically { get; set; } = true;

        // A copied component gets its own states.
        Dictionary<string, AnimationState> States()
        {
            if (m_states == null || m_statesOf != GetInstanceID())
            {
                Dictionary<string, AnimationState> d = new Dictionary<string, AnimationState>();
                if (m_states != null)
                {
                    foreach (KeyValuePair<string, AnimationState> p in m_states)
                    {
                        d[p.Key] = new AnimationState(p.Value.clip);
                    }
                }
                m_states = d;
                m_statesOf = GetInstanceID();
            }
            return m_states;
        }

        // The default clip has a state under its own name.
        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!States().TryGetValue(name, out s) && clip != null && clip.name == name)
                {
                    s = new AnimationState(clip);
                    States()[name] = s;
                }
                return s;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            States()[newName] = new AnimationState(clip);
        }

        public bool Play()
        {
            return clip != null && Play(clip.name);
        }

        // Plays the named state from its current time (from the start if it had ended) and stops the others.
        public bool Play(string animation)
        {
            AnimationState s = this[animation];
            if (s == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState o in States().Values)
            {
                if (o != s && o.enabled)
                {
                    o.enabled = false;
                    o.time = 0f;
                }
            }
            if (s.time >= s.length)
            {
                s.time = 0f;
            }
            s.enabled = true;
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState s in States().Values)
            {
                s.enabled = false;
                s.time = 0f;
            }
        }

        // There are no curves to evaluate.
        public void Sample() { }
    }

    // Only switched on and off by the callers.
    public class Animator : Behaviour
    {
    }

    public sealed class AudioClip : Object
    {
    }
}
