// Plain stand-in for the Unity engine (headless): animation events and the default state's loop. A clip's
// events are given per state name (AddEvent); when the animator's state reaches an event's time, the named
// method is called on every MonoBehaviour of the animator's object that has it, as the engine's clips do.
// LoopDefault(s) is a self-transition with exit time on the default state: it is entered again (its
// behaviours' OnStateEnter run again) every s seconds it lasts. Nothing fires and no time passes while the
// animator is frozen (speed 0) or inactive; a state that is entered again fires its events again.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Animator
    {
        internal struct ClipEvent { public string state, function; public float time; public object arg; }
        internal List<ClipEvent> clipEvents;
        internal float defaultLoop;

        public bool HasEvent(string function) => clipEvents != null && clipEvents.Exists(e => e.function == function);

        public void LoopDefault(float seconds)
        {
            defaultLoop = seconds;
            if (gameObject.GetComponent<AnimationEventRelay>() == null) gameObject.AddComponent<AnimationEventRelay>();
        }

        public void AddEvent(string stateName, float time, string function, object arg = null)
        {
            if (clipEvents == null)
            {
                clipEvents = new List<ClipEvent>();
                if (gameObject.GetComponent<AnimationEventRelay>() == null) gameObject.AddComponent<AnimationEventRelay>();
            }
            clipEvents.Add(new ClipEvent { state = stateName, time = time, function = function, arg = arg });
        }
    }

    // Watches the animator after its update each frame and sends the events whose time was passed.
    public sealed class AnimationEventRelay : MonoBehaviour
    {
        string lastState;
        float lastTime, inDefault;

        // An object that comes back (out of a pool) starts its default clip again.
        void OnDisable() => lastState = null;

        void LateUpdate()
        {
            Animator a = GetComponent<Animator>();
            if (a == null || a.speed == 0 || !a.isActiveAndEnabled || a.state == null) return;
            bool entered = a.state != lastState || a.stateTime < lastTime;
            inDefault = entered ? 0 : inDefault + Time.deltaTime * a.speed;
            if (a.defaultLoop > 0 && a.state == a.defaultState && inDefault >= a.defaultLoop - 1e-5f)
            {
                // Entered again at the animator's next update.
                a.Deactivated();
                lastState = null;
                return;
            }
            if (a.clipEvents == null) { lastState = a.state; lastTime = a.stateTime; return; }
            float from = lastTime;
            lastState = a.state;
            lastTime = a.stateTime;
            foreach (var e in a.clipEvents.ToArray())
            {
                if (e.state != lastState || e.time > lastTime || !entered && e.time <= from) continue;
                foreach (var mb in GetComponents<MonoBehaviour>())
                    if (!mb.destroyed && Engine.Has(mb, e.function)) Engine.Send(mb, e.function, e.arg);
                if (a.state != lastState) break;
            }
        }
    }
}
