// Stand-in for Unity's Animator (UnityEngine): int and bool parameters only. Setting the "state"
// parameter to a new value plays that state; at the next frame the animation events that the scene
// gave that state are sent to the components of the Animator's object. Re-activation resets the
// parameters and plays the default state again, as Unity does.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        Dictionary<string, int> ints = new Dictionary<string, int>();
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Dictionary<int, List<(string method, object arg)>> events = new Dictionary<int, List<(string, object)>>();
        List<(string method, object arg)> pending;
        int pendingFrame;
        bool wasDisabled;

        /// <summary>Scene data: an animation event of a state, as a clip of it would hold.</summary>
        public Animator AddEvent(int state, string method, object arg = null)
        {
            if (!events.TryGetValue(state, out var list)) events[state] = list = new List<(string, object)>();
            list.Add((method, arg));
            return this;
        }

        public int GetInteger(string name) { return ints.TryGetValue(name, out var v) ? v : 0; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out var v) && v; }
        public void SetBool(string name, bool value) { bools[name] = value; }

        public void SetInteger(string name, int value)
        {
            bool changed = GetInteger(name) != value;
            ints[name] = value;
            if (changed && name == "state" && isActiveAndEnabled) Play(value);
        }

        public void StopPlayback() { }

        void Play(int state)
        {
            events.TryGetValue(state, out var list);
            pending = list?.ToList();
            pendingFrame = Engine.frame;
            if (pending != null) { if (!Engine.animatorsWithEvents.Contains(this)) Engine.animatorsWithEvents.Add(this); }
            else Engine.animatorsWithEvents.Remove(this);
        }

        internal void FireEvents()
        {
            if (pendingFrame >= Engine.frame) return;
            var list = pending;
            pending = null;
            Engine.animatorsWithEvents.Remove(this);
            if (list == null || !isActiveAndEnabled) return;
            foreach (var e in list)
                foreach (var b in gameObject.components.OfType<MonoBehaviour>().ToList())
                    if (Engine.Has(b, e.method)) Engine.Call(b, e.method, e.arg);
        }

        internal override void OnEngineEnable()
        {
            if (wasDisabled) { ints.Clear(); bools.Clear(); }
            Play(GetInteger("state"));
        }

        internal override void OnEngineDisable()
        {
            wasDisabled = true;
            pending = null;
            Engine.animatorsWithEvents.Remove(this);
        }

        internal override void OnCloned()
        {
            ints = new Dictionary<string, int>();
            bools = new Dictionary<string, bool>();
            pending = null;
            wasDisabled = false;
        }
    }
}
