// Stand-in for the iTween tween library: each tween is an iTween component on its object that runs over frames and removes itself when done.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutElastic }
    public enum LoopType { none, loop, pingPong }

    enum Kind { Value, Move, MoveAdd, Rotate, Scale, Punch }

    Kind kind;
    Hashtable args;
    float time, delay, elapsed;
    EaseType ease;
    LoopType loop;
    bool local, running;
    Vector3 from, to; // start and end values (for a punch: the amount)

    // Keys are kept in lower case, so "Time" and "time" are the same key.
    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            h[((string)args[i]).ToLowerInvariant()] = args[i + 1];
        return h;
    }

    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
    public static void MoveAdd(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveAdd); }
    public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }
    public static void PunchScale(GameObject target, Hashtable args) { Launch(target, args, Kind.Punch); }

    static void Launch(GameObject target, Hashtable args, Kind kind)
    {
        iTween t = target.AddComponent<iTween>();
        t.kind = kind;
        t.args = args;
        t.time = Num(args, "time", 1);
        t.delay = Num(args, "delay", 0);
        t.ease = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
        t.loop = args.Contains("looptype") ? (LoopType)args["looptype"] : LoopType.none;
        t.local = args.Contains("islocal") && (bool)args["islocal"];
    }

    static float Num(Hashtable args, string key, float otherwise)
    {
        return args.Contains(key) ? System.Convert.ToSingle(args[key]) : otherwise;
    }

    // The Vector3 under key, else v with any of "x", "y", "z" put in its place.
    Vector3 Vec(string key, Vector3 v)
    {
        if (args.Contains(key)) return (Vector3)args[key];
        return new Vector3(Num(args, "x", v.x), Num(args, "y", v.y), Num(args, "z", v.z));
    }

    GameObject Target(string key)
    {
        return args.Contains(key) ? (GameObject)args[key] : gameObject;
    }

    // Start values are read once the delay is over, so a delayed tween goes on from where the one
    // before it ended; a tween of the same kind still running on the object gives way to it.
    void Begin()
    {
        foreach (iTween other in GetComponents<iTween>())
            if (other != this && other.running && other.kind == kind)
            {
                other.running = false;
                Destroy(other);
            }
        running = true;
        switch (kind)
        {
            case Kind.Value: from = new Vector3(Num(args, "from", 0), 0, 0); to = new Vector3(Num(args, "to", 0), 0, 0); break;
            case Kind.Move: from = local ? transform.localPosition : transform.position; to = Vec("position", from); break;
            case Kind.MoveAdd: from = transform.localPosition; to = from + Vec("amount", Vector3.zero); break;
            case Kind.Rotate: from = transform.eulerAngles; to = from + Vec("amount", Vector3.zero) * 360; break;
            case Kind.Scale: from = transform.localScale; to = Vec("scale", from); break;
            case Kind.Punch: from = transform.localScale; to = Vec("amount", Vector3.zero); break;
        }
    }

    void Update()
    {
        float dt = Time.deltaTime;
        if (delay > 0)
        {
            delay -= dt;
            if (delay > 0) return;
            dt = -delay;
        }
        if (!running) Begin();
        elapsed += dt;
        float t = elapsed / time;
        if (loop == LoopType.none) t = Mathf.Min(t, 1);
        else if (loop == LoopType.loop) t %= 1;
        else { t %= 2; if (t > 1) t = 2 - t; }
        Apply(t);
        if (loop == LoopType.none && elapsed >= time)
        {
            running = false;
            if (args.Contains("oncomplete"))
            {
                if (args.Contains("oncompleteparams")) Target("oncompletetarget").SendMessage((string)args["oncomplete"], args["oncompleteparams"]);
                else Target("oncompletetarget").SendMessage((string)args["oncomplete"]);
            }
            Destroy(this);
        }
    }

    void Apply(float t)
    {
        Vector3 v = from + (to - from) * Ease(t);
        switch (kind)
        {
            case Kind.Value:
                // The value goes out in the type of "from": an int rounded, else a float.
                if (args["from"] is int) Target("onupdatetarget").SendMessage((string)args["onupdate"], Mathf.RoundToInt(v.x));
                else Target("onupdatetarget").SendMessage((string)args["onupdate"], v.x);
                break;
            case Kind.Move:
                if (local) transform.localPosition = v;
                else transform.position = v;
                break;
            case Kind.MoveAdd: transform.localPosition = v; break;
            case Kind.Rotate: transform.eulerAngles = v; break;
            case Kind.Scale: transform.localScale = v; break;
            // A shake around the starting scale that dies away and is back at it at the end.
            case Kind.Punch: transform.localScale = from + to * (Mathf.Sin(t * Mathf.PI * 6) * (1 - t)); break;
        }
    }

    float Ease(float t)
    {
        if (ease != EaseType.easeOutElastic || t <= 0 || t >= 1) return t;
        return Mathf.Pow(2, -10 * t) * Mathf.Sin((t * 10 - 0.75f) * (2 * Mathf.PI / 3)) + 1;
    }
}
