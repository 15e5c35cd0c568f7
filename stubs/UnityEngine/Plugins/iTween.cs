// Stand-in for the iTween plugin: MoveTo and ScaleTo as a tween component on the target that
// advances by Time.deltaTime and ends exactly on the target value. Every ease is linear here.
// Unity does not run here.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>One running tween on its GameObject; the static methods start them.</summary>
public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInQuad, easeOutQuad, easeInOutQuad,
        easeInCubic, easeOutCubic, easeInOutCubic,
        easeInQuart, easeOutQuart, easeInOutQuart,
        easeInQuint, easeOutQuint, easeInOutQuint,
        easeInSine, easeOutSine, easeInOutSine,
        easeInExpo, easeOutExpo, easeInOutExpo,
        easeInCirc, easeOutCirc, easeInOutCirc,
        linear, spring,
        easeInBounce, easeOutBounce, easeInOutBounce,
        easeInBack, easeOutBack, easeInOutBack,
        easeInElastic, easeOutElastic, easeInOutElastic,
        punch,
    }

    static readonly List<iTween> running = new List<iTween>();

    string kind;
    Hashtable args;
    float time = 1f;
    float delay;
    float elapsed;
    bool started;
    Vector3 from;
    Vector3 to;

    /// <summary>Moves to the world position given by "x", "y", "z"; a missing axis keeps its value.</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, "move", args);
    }

    /// <summary>Scales to "scale".</summary>
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, "scale", args);
    }

    // As in iTween, a tween identical to a running one on the same object is dropped, and a
    // different one of the same kind replaces it.
    static void Launch(GameObject target, string kind, Hashtable args)
    {
        running.RemoveAll(t => t == null || t.kind == null);
        foreach (iTween other in running.ToArray())
        {
            if (other.gameObject == target && other.kind == kind)
            {
                if (SameArgs(other.args, args))
                {
                    return;
                }
                other.Stop();
            }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        if (args.Contains("time"))
        {
            tween.time = Convert.ToSingle(args["time"]);
        }
        if (args.Contains("delay"))
        {
            tween.delay = Convert.ToSingle(args["delay"]);
        }
        running.Add(tween);
    }

    static bool SameArgs(Hashtable a, Hashtable b)
    {
        if (a.Count != b.Count)
        {
            return false;
        }
        foreach (DictionaryEntry entry in b)
        {
            if (!a.Contains(entry.Key) || !Equals(a[entry.Key], entry.Value))
            {
                return false;
            }
        }
        return true;
    }

    void Update()
    {
        if (kind == null)
        {
            return;
        }
        elapsed += Time.deltaTime;
        if (elapsed < delay)
        {
            return;
        }
        if (!started)
        {
            started = true;
            from = kind == "move" ? transform.position : transform.localScale;
            to = kind == "move" ? new Vector3(Axis("x", from.x), Axis("y", from.y), Axis("z", from.z)) : (Vector3)args["scale"];
        }
        float t = time > 0f ? Math.Min((elapsed - delay) / time, 1f) : 1f;
        Vector3 value = t < 1f ? from + (to - from) * t : to;
        if (kind == "move")
        {
            transform.position = value;
        }
        else
        {
            transform.localScale = value;
        }
        if (t >= 1f)
        {
            Stop();
        }
    }

    float Axis(string key, float current)
    {
        return args.Contains(key) ? Convert.ToSingle(args[key]) : current;
    }

    void Stop()
    {
        kind = null;
        Destroy(this);
    }
}
