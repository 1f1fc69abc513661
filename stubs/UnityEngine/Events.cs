// Stand-in for Unity's events (UnityEngine.Events): listeners added in code stand for the ones an
// inspector would hold.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// Delegates and events that call a copy of the listener list, handing each listener's
    /// exception to Engine.Report.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (var l in listeners.ToArray())
                try { l(); } catch (System.Exception e) { Engine.Report(e); }
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (var l in listeners.ToArray())
                try { l(arg0); } catch (System.Exception e) { Engine.Report(e); }
        }
    }
}
