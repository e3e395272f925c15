// Stand-in of Unity's Animator for the game's scripts: parameters, a RuntimeAnimatorController the
// host fills with states and transitions, StateMachineBehaviour callbacks, current state and clip
// info. Not Unity: one layer, instant transitions, no blending, curves or sprites.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        RuntimeAnimatorController controller;
        [EngineState] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [EngineState] readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        [EngineState] readonly HashSet<string> triggers = new HashSet<string>();
        // This animator's own copies of the behaviours, one set per state (Unity instantiates them per animator).
        [EngineState] readonly Dictionary<AnimatorState, StateMachineBehaviour[]> copies = new Dictionary<AnimatorState, StateMachineBehaviour[]>();
        [EngineState] AnimatorState state; // null until the next update enters the default state
        [EngineState] float time;

        /// <summary>Setting another controller restarts at its default state (entered on the next
        /// update, without OnStateExit on the old one); the parameters are kept.</summary>
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => controller;
            set
            {
                if (ReferenceEquals(value, controller)) return;
                controller = value;
                state = null;
                time = 0f;
                copies.Clear();
            }
        }

        public bool GetBool(string name) => bools.TryGetValue(name, out bool b) ? b : triggers.Contains(name);
        public void SetBool(string name, bool value) => bools[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float f) ? f : 0f;
        public void SetFloat(string name, float value) => floats[name] = value;
        public void SetTrigger(string name) => triggers.Add(name);
        public void ResetTrigger(string name) => triggers.Remove(name);
        internal bool IsTriggerSet(string name) => triggers.Contains(name);

        /// <summary>Before the first update this reports the default state at time 0, as Unity
        /// does once the controller is bound.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => Info(Shown);

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            AnimatorState s = Shown;
            return s == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo(s.clip) };
        }

        /// <summary>Enters the named state now: OnStateExit on the old state, OnStateEnter on the new.</summary>
        public void Play(string stateName)
        {
            AnimatorState target = controller?.states.FirstOrDefault(s => s.name == stateName);
            if (target == null)
            {
                Debug.LogWarning("Animator.GotoState: State could not be found: " + stateName);
                return;
            }
            if (state != null) Call(state, 2);
            Enter(target);
        }

        AnimatorState Shown => state ?? controller?.defaultState;

        float NormalizedTime => state == null ? 0f : state.clip.length > 0f ? time / state.clip.length : 1f;

        AnimatorStateInfo Info(AnimatorState s) =>
            s == null ? default : new AnimatorStateInfo(s.name, s == state ? NormalizedTime : 0f);

        /// <summary>Called by the frame loop after the Update pass with the scaled deltaTime; a
        /// paused game (dt 0) leaves every animator as it is.</summary>
        internal static void UpdateAll(float dt)
        {
            if (dt <= 0f) return;
            foreach (Animator a in Engine.Live<Animator>())
                if (!a.destroyed && a.enabled && a.gameObject.activeInHierarchy && a.controller != null) a.Tick(dt);
        }

        void Tick(float dt)
        {
            if (state == null)
            {
                if (controller.defaultState != null) Enter(controller.defaultState);
                return;
            }
            time += dt;
            AnimatorTransition fired =
                controller.transitions.FirstOrDefault(t => t.from == null && t.to != state && t.Ready(this)) ??
                controller.transitions.FirstOrDefault(t => t.from == state && t.Ready(this));
            if (fired != null)
            {
                foreach (string trigger in fired.Triggers()) triggers.Remove(trigger);
                RuntimeAnimatorController playing = controller;
                Call(state, 2);
                if (controller == playing) Enter(fired.to); // unless OnStateExit swapped the controller
                return;
            }
            Call(state, 1);
        }

        void Enter(AnimatorState s)
        {
            state = s;
            time = 0f;
            Call(s, 0);
        }

        /// <summary>Calls OnStateEnter (0), OnStateUpdate (1) or OnStateExit (2) on this animator's
        /// copies of the state's behaviours; exceptions are logged, as Unity does.</summary>
        void Call(AnimatorState s, int phase)
        {
            if (!copies.TryGetValue(s, out StateMachineBehaviour[] list))
                copies[s] = list = s.behaviours.Where(b => b != null).Select(b => b.Clone()).ToArray();
            AnimatorStateInfo info = Info(s);
            foreach (StateMachineBehaviour b in list)
            {
                try
                {
                    if (phase == 0) b.OnStateEnter(this, info, 0);
                    else if (phase == 1) b.OnStateUpdate(this, info, 0);
                    else b.OnStateExit(this, info, 0);
                }
                catch (Exception e)
                {
                    Debug.LogError(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
                }
            }
        }
    }

    /// <summary>
    /// The state machine an Animator plays, filled by the host (Unity's is an asset made in the editor):
    /// <code>
    /// var c = new RuntimeAnimatorController { name = "Player" };
    /// var walk = c.AddState("Walking", 1f, new WalkingSM());     // first state added = default state
    /// var hurt = c.AddState("Hurt", 0.5f, new HurtSM());         // name, clip length (s), behaviours
    /// var dead = c.AddState("Dead", 1f);
    /// c.AddTransition(walk, hurt).When("Hurt");                  // trigger (consumed when it fires)
    /// c.AddTransition(hurt, walk).AfterExit(1f);                 // exit time, in normalized time
    /// c.AddTransition(null, dead).WhenBool("isDead", true);      // null = from any state
    /// animator.runtimeAnimatorController = c;
    /// </code>
    /// Conditions of one transition all have to hold. Each update fires at most one transition:
    /// any-state transitions first (never into the state the animator is already in), then those
    /// from the current state, each in the order added. A transition with neither a condition nor
    /// an exit time is ignored, as in Unity. Behaviours given here are templates: every animator
    /// gets its own copies.
    /// </summary>
    public class RuntimeAnimatorController : Object
    {
        internal readonly List<AnimatorState> states = new List<AnimatorState>();
        internal readonly List<AnimatorTransition> transitions = new List<AnimatorTransition>();

        /// <summary>The state entered at start; the first state added unless set.</summary>
        public AnimatorState defaultState { get; set; }

        public AnimatorState AddState(string name, float length = 1f, params StateMachineBehaviour[] behaviours)
        {
            var s = new AnimatorState(name, length, behaviours);
            states.Add(s);
            defaultState ??= s;
            return s;
        }

        /// <summary>A transition from <paramref name="from"/> (null: any state) to <paramref name="to"/>.</summary>
        public AnimatorTransition AddTransition(AnimatorState from, AnimatorState to)
        {
            var t = new AnimatorTransition(from, to ?? throw new ArgumentNullException(nameof(to)));
            transitions.Add(t);
            return t;
        }
    }

    /// <summary>A state of a RuntimeAnimatorController: its name, its clip (same name, given length)
    /// and its StateMachineBehaviours.</summary>
    public class AnimatorState
    {
        public readonly string name;
        public readonly AnimationClip clip;
        public readonly List<StateMachineBehaviour> behaviours;

        internal AnimatorState(string name, float length, StateMachineBehaviour[] behaviours)
        {
            this.name = name;
            clip = new AnimationClip { name = name, length = length };
            this.behaviours = new List<StateMachineBehaviour>(behaviours ?? new StateMachineBehaviour[0]);
        }
    }

    /// <summary>A transition of a RuntimeAnimatorController; the fluent methods add its conditions.</summary>
    public class AnimatorTransition
    {
        internal readonly AnimatorState from, to;
        float? exitTime;
        readonly List<(int kind, string param, bool flag)> conditions = new List<(int, string, bool)>();
        const int Trigger = 0, Bool = 1;

        internal AnimatorTransition(AnimatorState from, AnimatorState to) { this.from = from; this.to = to; }

        /// <summary>When the trigger is set (firing consumes it).</summary>
        public AnimatorTransition When(string trigger) => Add(Trigger, trigger, true);
        public AnimatorTransition WhenBool(string name, bool value) => Add(Bool, name, value);
        /// <summary>Only once the state's normalized time has reached exitTime (1 = the clip played once).</summary>
        public AnimatorTransition AfterExit(float exitTime) { this.exitTime = exitTime; return this; }

        AnimatorTransition Add(int kind, string param, bool flag)
        {
            conditions.Add((kind, param, flag));
            return this;
        }

        internal IEnumerable<string> Triggers() => conditions.Where(c => c.kind == Trigger).Select(c => c.param);

        internal bool Ready(Animator a)
        {
            if (conditions.Count == 0 && exitTime == null) return false;
            if (exitTime != null && a.GetCurrentAnimatorStateInfo(0).normalizedTime < exitTime.Value - 1e-4f) return false; // float sums of dt
            foreach (var c in conditions)
            {
                bool holds = c.kind == Trigger ? a.IsTriggerSet(c.param) : a.GetBool(c.param) == c.flag;
                if (!holds) return false;
            }
            return true;
        }
    }

    public class ScriptableObject : Object { }

    /// <summary>Script attached to animator states; OnStateUpdate runs on each update between the
    /// update that entered the state and the one that leaves it.</summary>
    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

        internal StateMachineBehaviour Clone() => (StateMachineBehaviour)MemberwiseClone();
    }

    public struct AnimatorStateInfo
    {
        readonly string stateName;
        public float normalizedTime { get; }

        internal AnimatorStateInfo(string stateName, float normalizedTime)
        {
            this.stateName = stateName;
            this.normalizedTime = normalizedTime;
        }

        /// <summary>The state's name, or its path "Base Layer.Name".</summary>
        public bool IsName(string name) => stateName != null && (name == stateName || name == "Base Layer." + stateName);
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; }
        internal AnimatorClipInfo(AnimationClip clip) { this.clip = clip; }
    }

    public class AnimationClip : Object
    {
        public float length { get; internal set; }
    }
}
