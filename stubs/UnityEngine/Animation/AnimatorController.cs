// Stand-in for UnityEngine.RuntimeAnimatorController / AnimatorOverrideController / StateMachineBehaviour and the
// Animator Controller asset a scene would carry: AnimatorControllerAsset is a plain description the host builds
// (layers of states with clips, tags, speeds and behaviours, a default state, parameters, and transitions with
// trigger/bool/int/float conditions and exit times) that Animator runs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        /// <summary>Every clip the controller's states use (after overrides).</summary>
        public virtual AnimationClip[] animationClips { get { return new AnimationClip[0]; } }

        /// <summary>The plain controller description underneath (walking through override controllers).</summary>
        internal virtual AnimatorControllerAsset Asset { get { return null; } }
        /// <summary>The clip a state plays once overrides are applied.</summary>
        internal virtual AnimationClip Resolve(AnimationClip original) { return original; }
    }

    public enum AnimatorConditionMode { If = 1, IfNot = 2, Greater = 3, Less = 4, Equals = 6, NotEqual = 7 }

    /// <summary>
    /// The controller description a host builds, e.g.
    /// <code>
    /// var c = new AnimatorControllerAsset("Door");
    /// c.AddState("Closed", closedClip); c.AddState("Open", openClip);
    /// c.AddTransition("Closed", "Open").When("Open");              // trigger
    /// c.AddTransition("Open", "Closed", exitTime: 1f);              // after the clip
    /// </code>
    /// A null "from" state name means Any State. The first state added to a layer is its default state.
    /// </summary>
    public class AnimatorControllerAsset : RuntimeAnimatorController
    {
        [Serializable]
        public class State
        {
            public string name;
            public string tag = "";
            public AnimationClip clip;
            public float speed = 1f;
            /// <summary>Optional float parameter that multiplies the speed (Unity's speed multiplier).</summary>
            public string speedParameter;
            public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();

            public State AddBehaviour(StateMachineBehaviour b) { behaviours.Add(b); return this; }
        }

        [Serializable]
        public class Condition
        {
            public AnimatorConditionMode mode;
            public string parameter;
            public float threshold;
        }

        [Serializable]
        public class Transition
        {
            /// <summary>Source state name, or null for Any State.</summary>
            public string from;
            public string to;
            public List<Condition> conditions = new List<Condition>();
            public bool hasExitTime;
            /// <summary>Normalized time of the source state at which the transition may happen.</summary>
            public float exitTime = 1f;
            /// <summary>Blend duration: seconds when hasFixedDuration, else a fraction of the source state's length.</summary>
            public float duration;
            public bool hasFixedDuration = true;
            /// <summary>Normalized time the destination state starts at.</summary>
            public float offset;
            /// <summary>For Any State transitions: whether the current state may transition to itself.</summary>
            public bool canTransitionToSelf = true;

            /// <summary>Adds a trigger or bool(true) condition on the parameter.</summary>
            public Transition When(string trigger) { return When(trigger, AnimatorConditionMode.If, 0f); }
            public Transition WhenNot(string boolName) { return When(boolName, AnimatorConditionMode.IfNot, 0f); }
            public Transition When(string parameter, AnimatorConditionMode mode, float threshold)
            {
                conditions.Add(new Condition { parameter = parameter, mode = mode, threshold = threshold });
                return this;
            }
        }

        [Serializable]
        public class Layer
        {
            public string name = "Base Layer";
            public float defaultWeight = 1f;
            public List<State> states = new List<State>();
            public string defaultState;
            public List<Transition> transitions = new List<Transition>();

            public State FindState(string stateName)
            {
                foreach (var s in states) if (s.name == stateName) return s;
                return null;
            }
        }

        public List<Layer> layers = new List<Layer>();
        public List<AnimatorControllerParameter> declaredParameters = new List<AnimatorControllerParameter>();

        public AnimatorControllerAsset() { }
        public AnimatorControllerAsset(string name) { this.name = name; }

        internal override AnimatorControllerAsset Asset { get { return this; } }

        public override AnimationClip[] animationClips
        {
            get { return layers.SelectMany(l => l.states).Where(s => s.clip != null).Select(s => s.clip).Distinct().ToArray(); }
        }

        /// <summary>Adds a layer (the first one is the base layer, always at weight 1; others default to weight 0 as in Unity).</summary>
        public Layer AddLayer(string layerName, float defaultWeight = -1f)
        {
            var l = new Layer { name = layerName, defaultWeight = defaultWeight >= 0f ? defaultWeight : (layers.Count == 0 ? 1f : 0f) };
            layers.Add(l);
            return l;
        }

        Layer LayerAt(int layer)
        {
            while (layers.Count <= layer) AddLayer(layers.Count == 0 ? "Base Layer" : "Layer " + layers.Count);
            return layers[layer];
        }

        public State AddState(string stateName, AnimationClip clip, string tag = "", int layer = 0, float speed = 1f)
        {
            var l = LayerAt(layer);
            var s = new State { name = stateName, clip = clip, tag = tag ?? "", speed = speed };
            l.states.Add(s);
            if (string.IsNullOrEmpty(l.defaultState)) l.defaultState = stateName;
            return s;
        }

        /// <summary>A state whose clip is created on the spot with the given length in seconds.</summary>
        public State AddState(string stateName, float clipLength, bool loop = false, string tag = "", int layer = 0)
        {
            return AddState(stateName, new AnimationClip(stateName, clipLength, loop), tag, layer);
        }

        /// <summary>A transition; from == null means Any State. exitTime &gt;= 0 turns on hasExitTime.</summary>
        public Transition AddTransition(string from, string to, float exitTime = -1f, float duration = 0f, int layer = 0)
        {
            var t = new Transition { from = from, to = to, hasExitTime = exitTime >= 0f, exitTime = exitTime >= 0f ? exitTime : 1f, duration = duration };
            LayerAt(layer).transitions.Add(t);
            return t;
        }

        public AnimatorControllerParameter AddParameter(string paramName, AnimatorControllerParameterType type, float defaultValue = 0f)
        {
            var p = new AnimatorControllerParameter { name = paramName, type = type, defaultFloat = defaultValue, defaultInt = (int)defaultValue, defaultBool = defaultValue != 0f };
            declaredParameters.RemoveAll(x => x.name == paramName);
            declaredParameters.Add(p);
            return p;
        }

        /// <summary>Declared parameters plus those the conditions name (typed by their condition), as the editor would list them.</summary>
        internal List<AnimatorControllerParameter> AllParameters()
        {
            var result = new List<AnimatorControllerParameter>(declaredParameters);
            foreach (var l in layers)
            {
                foreach (var t in l.transitions)
                    foreach (var c in t.conditions)
                    {
                        if (string.IsNullOrEmpty(c.parameter) || result.Any(p => p.name == c.parameter)) continue;
                        AnimatorControllerParameterType type;
                        switch (c.mode)
                        {
                            case AnimatorConditionMode.If:
                            case AnimatorConditionMode.IfNot:
                                bool usedAsBool = l.transitions.Concat(layers.SelectMany(x => x.transitions))
                                    .SelectMany(x => x.conditions).Any(x => x.parameter == c.parameter && x.mode == AnimatorConditionMode.IfNot);
                                type = usedAsBool ? AnimatorControllerParameterType.Bool : AnimatorControllerParameterType.Trigger;
                                break;
                            case AnimatorConditionMode.Equals:
                            case AnimatorConditionMode.NotEqual:
                                type = AnimatorControllerParameterType.Int; break;
                            default:
                                type = AnimatorControllerParameterType.Float; break;
                        }
                        result.Add(new AnimatorControllerParameter { name = c.parameter, type = type, inferred = true });
                    }
                foreach (var s in l.states)
                    if (!string.IsNullOrEmpty(s.speedParameter) && !result.Any(p => p.name == s.speedParameter))
                        result.Add(new AnimatorControllerParameter { name = s.speedParameter, type = AnimatorControllerParameterType.Float, defaultFloat = 1f, inferred = true });
            }
            return result;
        }
    }

    /// <summary>Replaces clips of a base controller by original clip name; animators using it restart their states on a change, as Unity does.</summary>
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        RuntimeAnimatorController m_Controller;
        readonly Dictionary<string, AnimationClip> m_Overrides = new Dictionary<string, AnimationClip>();
        [NonSerialized] internal int version;

        public AnimatorOverrideController() { }
        public AnimatorOverrideController(RuntimeAnimatorController controller) { m_Controller = controller; }

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set { m_Controller = value; version++; Animator.NotifyControllerChanged(this); }
        }

        internal override AnimatorControllerAsset Asset { get { return m_Controller != null ? m_Controller.Asset : null; } }

        internal override AnimationClip Resolve(AnimationClip original)
        {
            if (m_Controller != null) original = m_Controller.Resolve(original);
            AnimationClip o;
            if (original != null && m_Overrides.TryGetValue(original.name, out o) && o != null) return o;
            return original;
        }

        AnimationClip Original(string clipName)
        {
            if (m_Controller == null) return null;
            foreach (var c in m_Controller.animationClips) if (c != null && c.name == clipName) return c;
            return null;
        }

        /// <summary>The overriding clip for the original clip of that name, or the original when not overridden.</summary>
        public AnimationClip this[string name]
        {
            get { AnimationClip o; if (m_Overrides.TryGetValue(name, out o) && o != null) return o; return Original(name); }
            set
            {
                if (Original(name) == null) { Debug.LogWarning("Could not set Animation Clip '" + (value != null ? value.name : "null") + "' on Animator Override Controller: Could not find Animation Clip '" + name + "'"); }
                m_Overrides[name] = value;
                version++;
                Animator.NotifyControllerChanged(this);
            }
        }

        public AnimationClip this[AnimationClip clip]
        {
            get { return clip == null ? null : this[clip.name]; }
            set { if (clip != null) this[clip.name] = value; }
        }

        public override AnimationClip[] animationClips
        {
            get { return m_Controller == null ? new AnimationClip[0] : m_Controller.animationClips.Select(c => Resolve(c)).ToArray(); }
        }
    }

    /// <summary>Script base for state callbacks; each Animator gets its own copy of the instances its controller lists.</summary>
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    [Serializable]
    public class AnimatorControllerParameter
    {
        public string name = "";
        public AnimatorControllerParameterType type;
        public float defaultFloat;
        public int defaultInt;
        public bool defaultBool;
        /// <summary>Not declared by the host but named by a condition; its type follows the first setter used.</summary>
        [NonSerialized] internal bool inferred;
    }
}
