// Stand-in for iTween, the tweening plug-in: a small working replacement of MoveTo (x, y, z or
// position), ValueTo (from, to, onupdate), Hash and Stop. Each tween is an iTween component on its
// object that eases the value over "time" (after "delay"), on unscaled time with
// "ignoretimescale", and sends "onstart", "onupdate" and "oncomplete" by name to that object.
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, spring, easeInSine, easeOutSine, easeInOutSine, easeOutExpo }

    string kind;
    Hashtable args;
    Vector3 from, to;
    bool started;
    float elapsed;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[((string)args[i]).ToLowerInvariant()] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "value", args); }

    public static void Stop()
    {
        foreach (var t in FindObjectsOfType<iTween>()) Destroy(t);
    }

    static void Launch(GameObject target, string kind, Hashtable args)
    {
        foreach (var old in target.GetComponents<iTween>().Where(t => t.kind == kind)) Destroy(old);
        var tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
    }

    float Float(string key, float otherwise) { return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : otherwise; }

    void Send(string key, object value = null)
    {
        // Parameter keys such as oncompleteparams are not read, so onstart and oncomplete carry no
        // argument, unlike iTween.
        if (args[key] is string method) (args[key + "target"] as GameObject ?? gameObject).SendMessage(method, value);
    }

    static float Ease(EaseType type, float t)
    {
        switch (type)
        {
            case EaseType.linear: return t;
            case EaseType.spring: return 1f + (1f - t) * (1f - t) * Mathf.Sin(t * Mathf.PI * 2.5f) * 0.3f - Mathf.Pow(1f - t, 2.2f);
            case EaseType.easeInSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
            case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
            case EaseType.easeInOutSine: return (1f - Mathf.Cos(t * Mathf.PI)) / 2f;
            default: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
        }
    }

    void Update()
    {
        if (kind == null) return;
        elapsed += args["ignoretimescale"] is bool ignore && ignore ? Time.unscaledDeltaTime : Time.deltaTime;
        if (elapsed < Float("delay", 0f)) return;
        if (!started)
        {
            started = true;
            if (kind == "move")
            {
                from = transform.position;
                to = args["position"] is Vector3 p ? p : new Vector3(Float("x", from.x), Float("y", from.y), Float("z", from.z));
            }
            else from = new Vector3(Float("from", 0f), 0, 0);
            Send("onstart");
        }
        float duration = Float("time", 1f);
        float t = duration <= 0f ? 1f : Mathf.Clamp01((elapsed - Float("delay", 0f)) / duration);
        float e = Ease(args["easetype"] is EaseType type ? type : EaseType.easeOutExpo, t);
        if (kind == "move") transform.position = from + (to - from) * e;
        else Send("onupdate", from.x + (Float("to", 0f) - from.x) * e);
        if (t < 1f) return;
        kind = null;
        Send("oncomplete");
        Destroy(this);
    }
}
