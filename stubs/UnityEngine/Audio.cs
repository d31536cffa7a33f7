// Stand-in for the Unity engine: audio clips, animation and particles. They keep the values set and play nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        AudioClip() { }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();

        Animator() { }

        /// <summary>
        /// Any name is kept; Unity warns on a parameter the controller lacks.
        /// </summary>
        public void SetBool(string name, bool value) { m_Params[name] = value; }
    }

    public sealed class AnimationState
    {
        internal AnimationState() { speed = 1f; }
        public float speed { get; set; }
    }

    public sealed class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
        string m_Playing;

        Animation() { }

        /// <summary>Nothing animates: a clip "plays" until stopped.</summary>
        public bool isPlaying { get { return m_Playing != null; } }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                // An unknown name makes a new state here; Unity answers null.
                if (!m_States.TryGetValue(name, out s)) { s = new AnimationState(); m_States[name] = s; }
                return s;
            }
        }

        /// <summary>
        /// True even with no such clip; Unity returns false.
        /// </summary>
        public bool Play(string animation) { m_Playing = animation; return true; }
        public void Stop() { m_Playing = null; }
    }

    public sealed class ParticleSystem : Component
    {
        bool m_Playing;
        internal MinMaxCurve m_StartRotation;

        ParticleSystem() { }

        public bool isPlaying { get { return m_Playing; } }
        public MainModule main { get { return new MainModule(this); } }

        /// <summary>
        /// Plays this system only; Unity's Play also plays its children by default.
        /// </summary>
        public void Play() { m_Playing = true; }
        public void Stop() { m_Playing = false; }

        /// <summary>Nothing is emitted: the system is alive only while playing.</summary>
        public bool IsAlive(bool withChildren) { return m_Playing; }

        public struct MainModule
        {
            readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem system) { m_System = system; }

            public MinMaxCurve startRotation { get { return m_System.m_StartRotation; } set { m_System.m_StartRotation = value; } }
        }

        public struct MinMaxCurve
        {
            float m_Constant;
            public MinMaxCurve(float constant) { m_Constant = constant; }
            public float constant { get { return m_Constant; } }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }
    }
}
