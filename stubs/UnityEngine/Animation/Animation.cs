// Unity stand-in: animation. No animation is evaluated or sampled; animators keep their parameters
// and the state they were told to play, legacy Animation keeps its clips; AnimationCurve and
// Gradient evaluate for real.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class Motion : Object
    {
    }

    public sealed class AnimationClip : Motion
    {
        public bool legacy { get; set; }
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }

        // no curves are held here, so sampling leaves the object as it is
        public void SampleAnimation(GameObject go, float time) { }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = Array.Empty<AnimationClip>();
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly Dictionary<string, AnimationClip> m_Overrides = new Dictionary<string, AnimationClip>();

        // the clip overriding the controller's clip of that name, else that original clip; set null
        // to go back to the original
        public AnimationClip this[string name]
        {
            get
            {
                if (m_Overrides.TryGetValue(name, out AnimationClip c)) return c;
                foreach (AnimationClip o in animationClips)
                    if (o != null && o.name == name) return o;
                return null;
            }
            set
            {
                if (value == null) m_Overrides.Remove(name);
                else m_Overrides[name] = value;
            }
        }
    }

    public sealed class AnimatorControllerParameter
    {
        public string name { get; set; }
        public int nameHash => Animator.StringToHash(name);
        public AnimatorControllerParameterType type { get; set; }
        public float defaultFloat { get; set; }
        public int defaultInt { get; set; }
        public bool defaultBool { get; set; }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; set; }
        public float length { get; set; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, AnimatorControllerParameter> m_Params = new Dictionary<int, AnimatorControllerParameter>();
        readonly Dictionary<int, float> m_Values = new Dictionary<int, float>();
        readonly Dictionary<int, int> m_Playing = new Dictionary<int, int>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;

        public AnimatorControllerParameter[] parameters => new List<AnimatorControllerParameter>(m_Params.Values).ToArray();

        // CRC-32 of the name, as the engine hashes state and parameter names
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            return (int)~crc;
        }

        /// <summary>
        /// Both Set overloads add a parameter the animator has not seen yet and keep its value; the
        /// int overload names it with the hash's decimal text. Unity instead logs that the
        /// parameter does not exist and sets nothing.
        /// </summary>
        void Set(int id, AnimatorControllerParameterType type, float value)
        {
            if (!m_Params.ContainsKey(id)) m_Params[id] = new AnimatorControllerParameter { name = id.ToString(), type = type };
            m_Values[id] = value;
        }
        void Set(string name, AnimatorControllerParameterType type, float value)
        {
            int id = StringToHash(name);
            if (!m_Params.ContainsKey(id)) m_Params[id] = new AnimatorControllerParameter { name = name, type = type };
            m_Values[id] = value;
        }
        float Get(int id) => m_Values.TryGetValue(id, out float v) ? v : 0f;

        public void SetBool(string name, bool value) => Set(name, AnimatorControllerParameterType.Bool, value ? 1f : 0f);
        public void SetBool(int id, bool value) => Set(id, AnimatorControllerParameterType.Bool, value ? 1f : 0f);
        public bool GetBool(string name) => Get(StringToHash(name)) != 0f;
        public bool GetBool(int id) => Get(id) != 0f;
        public void SetFloat(string name, float value) => Set(name, AnimatorControllerParameterType.Float, value);
        public void SetFloat(int id, float value) => Set(id, AnimatorControllerParameterType.Float, value);
        public float GetFloat(string name) => Get(StringToHash(name));
        public void SetInteger(int id, int value) => Set(id, AnimatorControllerParameterType.Int, value);
        public int GetInteger(int id) => (int)Get(id);
        /// <summary>
        /// A trigger stays at 1 until Rebind or a later Set, because nothing here consumes it. In
        /// Unity, a transition that fires on the trigger resets it.
        /// </summary>
        public void SetTrigger(string name) => Set(name, AnimatorControllerParameterType.Trigger, 1f);
        public void SetTrigger(int id) => Set(id, AnimatorControllerParameterType.Trigger, 1f);

        // a state exists where the controller holds a clip of that name
        public bool HasState(int layerIndex, int stateID)
        {
            if (runtimeAnimatorController == null) return false;
            foreach (AnimationClip c in runtimeAnimatorController.animationClips)
                if (c != null && StringToHash(c.name) == stateID) return true;
            return false;
        }

        public void Play(string stateName) => Play(StringToHash(stateName), -1);
        public void Play(int stateNameHash, int layer) => m_Playing[Math.Max(0, layer)] = stateNameHash;


        // back to the controller's start: parameters at their defaults, no state played
        public void Rebind()
        {
            foreach (AnimatorControllerParameter p in m_Params.Values)
                m_Values[p.nameHash] = p.type == AnimatorControllerParameterType.Float ? p.defaultFloat : p.type == AnimatorControllerParameterType.Int ? p.defaultInt : p.defaultBool ? 1f : 0f;
            m_Playing.Clear();
        }
    }

    // one clip's playback in a legacy Animation: time runs with Time.time while the state is enabled
    // (playing); a Once/Default clip stops and rewinds at its end, ClampForever holds at the end, Loop
    // and PingPong run on (normalizedTime past 1). A clip without length is at its end once it plays.
    // Like Unity's TrackedReference it reads as false / == null once its clip or Animation is gone.
    public sealed class AnimationState
    {
        readonly Animation m_Animation;
        internal readonly string m_Name;
        float m_Time;
        float m_Since;
        bool m_Enabled;

        internal AnimationState(Animation animation, string name) { m_Animation = animation; m_Name = name; }

        internal AnimationClip clip => m_Animation.GetClip(m_Name) ?? (m_Animation.clip != null && m_Animation.clip.name == m_Name ? m_Animation.clip : null);
        bool exists => m_Animation && clip != null;

        public bool enabled
        {
            get { Advance(); return m_Enabled; }
            set
            {
                Advance();
                if (value && !m_Enabled) m_Since = Time.time;
                m_Enabled = value;
            }
        }

        public float normalizedTime
        {
            get
            {
                Advance();
                float length = clip != null ? clip.length : 0f;
                if (length <= 0f) return m_Enabled ? 1f : 0f;
                return m_Time / length;
            }
            set
            {
                Advance();
                float length = clip != null ? clip.length : 0f;
                m_Time = value * length;
                m_Since = Time.time;
            }
        }

        // brings m_Time up to Time.time
        void Advance()
        {
            if (!m_Enabled) return;
            float now = Time.time;
            m_Time += now - m_Since;
            m_Since = now;
            AnimationClip c = clip;
            if (c == null || c.length <= 0f) return;
            WrapMode mode = c.wrapMode != WrapMode.Default ? c.wrapMode : m_Animation.wrapMode;
            if (m_Time < c.length || mode == WrapMode.Loop || mode == WrapMode.PingPong) return;
            if (mode == WrapMode.ClampForever) { m_Time = c.length; return; }
            m_Time = 0f;
            m_Enabled = false;
        }

        internal void Rewind() { Advance(); m_Time = 0f; m_Since = Time.time; }

        public static implicit operator bool(AnimationState exists) => !ReferenceEquals(exists, null) && exists.exists;

        public static bool operator ==(AnimationState x, AnimationState y)
        {
            bool xn = !x, yn = !y;
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(AnimationState x, AnimationState y) => !(x == y);
        public override bool Equals(object other) => other is AnimationState s ? this == s : other == null && !this;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
    }

    public sealed class Animation : Behaviour, System.Collections.IEnumerable
    {
        readonly Dictionary<string, AnimationClip> m_Clips = new Dictionary<string, AnimationClip>();
        readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }

        public void AddClip(AnimationClip clip, string newName) => m_Clips[newName] = clip;
        public AnimationClip GetClip(string name) => m_Clips.TryGetValue(name, out AnimationClip c) ? c : null;

        // the state of the clip of that name (the added clips and the default clip), null if none
        public AnimationState this[string name]
        {
            get
            {
                if (name == null || (!m_Clips.ContainsKey(name) && (clip == null || clip.name != name))) return null;
                if (!m_States.TryGetValue(name, out AnimationState s)) m_States[name] = s = new AnimationState(this, name);
                return s;
            }
        }

        // one state per clip: the default clip first, then the added ones
        public System.Collections.IEnumerator GetEnumerator()
        {
            var states = new List<AnimationState>();
            if (clip != null && !m_Clips.ContainsKey(clip.name)) states.Add(this[clip.name]);
            foreach (string name in m_Clips.Keys) states.Add(this[name]);
            return states.GetEnumerator();
        }

        public bool Play() => Play(PlayMode.StopSameLayer);
        public bool Play(PlayMode mode)
        {
            if (clip == null) return false;
            return Play(clip.name, mode);
        }
        public bool Play(string animation) => Play(animation, PlayMode.StopSameLayer);
        // stops the others; a state already playing goes on without rewinding, as in Unity
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState state = this[animation];
            if (state == null) return false;
            foreach (AnimationState s in this)
                if (s != state && s.enabled) { s.enabled = false; s.Rewind(); }
            state.enabled = true;
            return true;
        }
        public void Stop()
        {
            foreach (AnimationState s in this) { s.enabled = false; s.Rewind(); }
        }
        public void Rewind()
        {
            foreach (AnimationState s in this) s.Rewind();
        }
        /// <summary>
        /// Does nothing in this stub. Unity's Sample applies the current state of every enabled
        /// clip to the object once.
        /// </summary>
        public void Sample() { }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;
    }

    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] Keyframe[] m_Keys;

        public AnimationCurve() { m_Keys = Array.Empty<Keyframe>(); }


        // cubic Hermite between the keys around 'time', clamped to the end keys outside them
        public float Evaluate(float time)
        {
            if (m_Keys.Length == 0) return 0f;
            if (time <= m_Keys[0].time) return m_Keys[0].value;
            Keyframe last = m_Keys[m_Keys.Length - 1];
            if (time >= last.time) return last.value;
            int i = 1;
            while (m_Keys[i].time < time) i++;
            Keyframe a = m_Keys[i - 1], b = m_Keys[i];
            float dt = b.time - a.time;
            if (dt <= 0f) return b.value;
            float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
            float m0 = a.outTangent * dt, m1 = b.inTangent * dt;
            if (float.IsInfinity(m0) || float.IsInfinity(m1)) return a.value;
            return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * m0 + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * m1;
        }

    }

    public enum GradientMode { Blend, Fixed }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    [Serializable]
    public class Gradient
    {
        [SerializeField] GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        [SerializeField] GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public GradientMode mode { get; set; }
        public GradientColorKey[] colorKeys { get => (GradientColorKey[])m_ColorKeys.Clone(); set => m_ColorKeys = (GradientColorKey[])value.Clone(); }


        public Color Evaluate(float time)
        {
            Color c = Sample(m_ColorKeys.Length, i => m_ColorKeys[i].time, i => m_ColorKeys[i].color, time, Color.white);
            c.a = Sample(m_AlphaKeys.Length, i => m_AlphaKeys[i].time, i => new Color(0, 0, 0, m_AlphaKeys[i].alpha), time, Color.white).a;
            return c;
        }

        Color Sample(int n, Func<int, float> timeOf, Func<int, Color> valueOf, float t, Color fallback)
        {
            if (n == 0) return fallback;
            if (t <= timeOf(0)) return valueOf(0);
            for (int i = 1; i < n; i++)
            {
                if (t > timeOf(i)) continue;
                if (mode == GradientMode.Fixed) return valueOf(i);
                float span = timeOf(i) - timeOf(i - 1);
                return Color.LerpUnclamped(valueOf(i - 1), valueOf(i), span <= 0f ? 1f : (t - timeOf(i - 1)) / span);
            }
            return valueOf(n - 1);
        }
    }

    public sealed class ParticleSystem : Component
    {
        float m_SimulationSpeed = 1f;
        bool m_Playing;

        public struct MainModule
        {
            readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem system) { m_System = system; }
            public float simulationSpeed
            {
                get => m_System.m_SimulationSpeed;
                set => m_System.m_SimulationSpeed = value;
            }
        }

        public MainModule main => new MainModule(this);
        /// <summary>
        /// This is only the flag that Play sets and Stop clears. No particles are simulated, so a
        /// system never stops on its own. In Unity, a non-looping system stops playing once its
        /// duration has run out and its particles are gone.
        /// </summary>
        public bool isPlaying => m_Playing;
        public void Play(bool withChildren)
        {
            m_Playing = true;
            if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.m_Playing = true;
        }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren)
        {
            m_Playing = false;
            if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.m_Playing = false;
        }
    }
}
