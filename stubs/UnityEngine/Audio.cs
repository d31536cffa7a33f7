// Stand-in for the Unity engine: audio, animation and particles. They keep the values set and play nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        AudioClip() { }
        public float length { get { return 1f; } }
    }

    public sealed class AudioSource : Behaviour
    {
        bool m_Playing;
        public AudioClip clip { get; set; }
        public float volume { get; set; }
        public float pitch { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; }
        public bool isPlaying { get { return m_Playing; } }
        public float time { get; set; }

        AudioSource() { volume = 1f; pitch = 1f; playOnAwake = true; }

        public void Play() { m_Playing = clip != null; }
        public void Play(ulong delay) { Play(); }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { m_Playing = false; }
        public void Pause() { m_Playing = false; }
        public void UnPause() { m_Playing = clip != null; }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; }
        public static bool pause { get; set; }
    }

    public class RuntimeAnimatorController : Object { }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
        readonly HashSet<string> m_Triggers = new HashSet<string>();

        public float speed { get; set; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public bool applyRootMotion { get; set; }

        /// <summary>Stand-in only: the last state asked for by Play.</summary>
        public string CurrentState { get; private set; }

        Animator() { speed = 1f; }

        public void SetBool(string name, bool value) { m_Params[name] = value; }
        public bool GetBool(string name) { object v; return m_Params.TryGetValue(name, out v) && v is bool && (bool)v; }
        public void SetFloat(string name, float value) { m_Params[name] = value; }
        public float GetFloat(string name) { object v; return m_Params.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
        public void SetInteger(string name, int value) { m_Params[name] = value; }
        public int GetInteger(string name) { object v; return m_Params.TryGetValue(name, out v) && v is int ? (int)v : 0; }
        public void SetTrigger(string name) { m_Triggers.Add(name); }
        public void ResetTrigger(string name) { m_Triggers.Remove(name); }
        public void Play(string stateName) { CurrentState = stateName; }
        public void Play(string stateName, int layer) { CurrentState = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { CurrentState = stateName; }
        public void Rebind() { }
    }

    public enum WrapMode
    {
        Once = 1,
        Loop = 2,
        PingPong = 4,
        Default = 0,
        ClampForever = 8,
        Clamp = 1
    }

    public sealed class AnimationClip : Object
    {
        public float length { get { return 1f; } }
    }

    public sealed class AnimationState
    {
        internal AnimationState(string name) { this.name = name; speed = 1f; weight = 1f; }
        public string name { get; set; }
        public float speed { get; set; }
        public float time { get; set; }
        public float normalizedTime { get; set; }
        public float weight { get; set; }
        public float length { get { return 1f; } }
        public WrapMode wrapMode { get; set; }
        public bool enabled { get; set; }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
        string m_Playing;

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; }
        public WrapMode wrapMode { get; set; }

        /// <summary>Nothing animates: a clip "plays" until stopped.</summary>
        public bool isPlaying { get { return m_Playing != null; } }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!m_States.TryGetValue(name, out s)) { s = new AnimationState(name); m_States[name] = s; }
                return s;
            }
        }

        public bool Play() { m_Playing = clip != null ? clip.name : "default"; return true; }
        public bool Play(string animation) { this[animation].enabled = true; m_Playing = animation; return true; }
        public bool Play(PlayMode mode) { return Play(); }
        public bool Play(string animation, PlayMode mode) { return Play(animation); }
        public void Stop() { m_Playing = null; }
        public void Stop(string name) { if (m_Playing == name) m_Playing = null; }
        public bool IsPlaying(string name) { return m_Playing == name; }
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void Rewind() { }
        public void Sample() { }

        public IEnumerator GetEnumerator() { return new List<AnimationState>(m_States.Values).GetEnumerator(); }
    }

    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }

    public sealed class ParticleSystem : Component
    {
        bool m_Playing;

        ParticleSystem() { }

        public bool isPlaying { get { return m_Playing; } }
        public bool isStopped { get { return !m_Playing; } }
        public bool isPaused { get { return false; } }
        public MainModule main { get { return new MainModule(this); } }

        public void Play() { m_Playing = true; }
        public void Play(bool withChildren) { Play(); if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.m_Playing = true; }
        public void Stop() { m_Playing = false; }
        public void Stop(bool withChildren) { Stop(); if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.m_Playing = false; }
        public void Pause() { }
        public void Clear() { }
        public void Simulate(float t) { }
        public void Emit(int count) { }

        /// <summary>Nothing is emitted: the system is alive only while playing.</summary>
        public bool IsAlive() { return m_Playing; }
        public bool IsAlive(bool withChildren) { return m_Playing; }

        public struct MainModule
        {
            readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem system) { m_System = system; }

            public MinMaxCurve startRotation { get { return m_System.m_StartRotation; } set { m_System.m_StartRotation = value; } }
            public MinMaxCurve startSize { get { return m_System.m_StartSize; } set { m_System.m_StartSize = value; } }
            public MinMaxCurve startSpeed { get { return m_System.m_StartSpeed; } set { m_System.m_StartSpeed = value; } }
            public MinMaxCurve startLifetime { get { return m_System.m_StartLifetime; } set { m_System.m_StartLifetime = value; } }
            public float duration { get { return 1f; } }
            public bool loop { get { return m_System.m_Loop; } set { m_System.m_Loop = value; } }
            public float simulationSpeed { get { return m_System.m_SimulationSpeed; } set { m_System.m_SimulationSpeed = value; } }
        }

        internal MinMaxCurve m_StartRotation;
        internal MinMaxCurve m_StartSize = 1f;
        internal MinMaxCurve m_StartSpeed = 5f;
        internal MinMaxCurve m_StartLifetime = 5f;
        internal bool m_Loop = true;
        internal float m_SimulationSpeed = 1f;

        public struct MinMaxCurve
        {
            float m_Constant;
            public MinMaxCurve(float constant) { m_Constant = constant; }
            public float constant { get { return m_Constant; } set { m_Constant = value; } }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }
    }
}
