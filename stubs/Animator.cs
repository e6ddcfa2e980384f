// Plain stand-in for the Unity engine (headless): an Animator without clips. A played or triggered name becomes
// the current state; behaviours attached to a state name (AddBehaviour) get OnStateEnter, OnStateUpdate on each
// later update in it, and OnStateExit; any state other than the default one returns to the default after
// stateLength seconds (its own length where lengths names it) of scaled time * speed, unless
// holds says that the code leaves it itself (a state with no exit time); while held, the default state is not
// entered again either. A state named in selfTriggered (a transition to itself) is entered again by its trigger
// while it plays.
// The animator is frozen while speed is 0 or its object is inactive, and starts again in its default state.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo { }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public partial class Animator : Behaviour
    {
        public string defaultState = "Idle";
        public float stateLength = 1f;
        public Dictionary<string, float> lengths = new Dictionary<string, float>();
        public System.Func<Animator, bool> holds;
        public HashSet<string> selfTriggered = new HashSet<string>();
        public float speed = 1f;
        // The last played or triggered name; its behaviours run at the animator's next update (after Update).
        public string state;
        public float stateTime;
        string entered;
        bool again;
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        Dictionary<string, List<StateMachineBehaviour>> behaviours = new Dictionary<string, List<StateMachineBehaviour>>();

        public void AddBehaviour(string stateName, StateMachineBehaviour behaviour)
        {
            if (!behaviours.TryGetValue(stateName, out var l)) behaviours[stateName] = l = new List<StateMachineBehaviour>();
            l.Add(behaviour);
        }

        public void Play(string stateName)
        {
            if (stateName == state) return;
            Engine.Log($"{name}: animator state {stateName}");
            state = stateName;
            stateTime = 0;
        }

        public void SetTrigger(string trigger)
        {
            Engine.Log($"{name}: animator trigger {trigger}");
            if (trigger != state || selfTriggered.Contains(trigger)) { again = trigger == state; state = trigger; stateTime = 0; }
        }
        public void SetBool(string key, bool value) => parameters[key] = value;
        public void SetFloat(string key, float value) => parameters[key] = value;
        public void SetInteger(string key, int value) => parameters[key] = value;
        public float GetFloat(string key) => parameters.TryGetValue(key, out var v) && v is float f ? f : 0;

        internal void Tick(float dt)
        {
            if (destroyed || !isActiveAndEnabled || !gameObject.inScene) return;
            // While held, the default state (at the start or again by its loop) comes without its behaviours.
            if (state == null) { state = defaultState; if (Held()) entered = state; }
            if (state == entered && speed != 0)
            {
                stateTime += dt * speed;
                if (state != defaultState && stateTime >= lengths.GetValueOrDefault(state, stateLength) - 1e-5f && !Held()) { Engine.Log($"{name}: animator state {defaultState}"); state = defaultState; stateTime = 0; }
            }
            if (state == entered && !again)
            {
                if (behaviours.TryGetValue(state, out var updates))
                    foreach (var b in updates.ToArray()) Engine.Guard(() => b.OnStateUpdate(this, default, 0), b.GetType().Name + ".OnStateUpdate");
                return;
            }
            again = false;
            string next = state;
            if (entered != null && behaviours.TryGetValue(entered, out var exits))
                foreach (var b in exits.ToArray()) Engine.Guard(() => b.OnStateExit(this, default, 0), b.GetType().Name + ".OnStateExit");
            entered = next;
            if (behaviours.TryGetValue(next, out var enters))
                foreach (var b in enters.ToArray()) Engine.Guard(() => b.OnStateEnter(this, default, 0), b.GetType().Name + ".OnStateEnter");
        }

        bool Held() => holds != null && holds(this);

        internal void Deactivated() { state = entered = null; stateTime = 0; }
    }
}
