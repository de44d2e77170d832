// Stand-in for the iTween plug-in: a small working replacement with only the members that the scripts
// call. Each tween is a component on its object that waits its delay, then moves or scales the object
// over its time, both in scaled time, with linear easing; a tween replaces the running one of its kind.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInSine, easeOutSine, easeInBack, easeOutBack, easeOutElastic }

    string kind;
    Hashtable args;
    float delay, time, elapsed;
    bool running;
    Vector3 from;
    Vector3[] path;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, "move", args);

    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, "scale", args);

    public static void PunchScale(GameObject target, Hashtable args) => Launch(target, "punch", args);

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>()) Destroy(tween);
    }

    static void Launch(GameObject target, string kind, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        tween.delay = Number(args, "delay", 0);
        tween.time = Number(args, "time", 1);
    }

    // Numbers come as int or float.
    static float Number(Hashtable args, string key, float absent) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : absent;

    void Update()
    {
        if (!running)
        {
            delay -= Time.deltaTime;
            if (delay > 0) return;
            running = true;
            foreach (iTween other in gameObject.GetComponents<iTween>().Where(t => t != this && t.running && t.kind == kind)) Destroy(other);
            from = kind == "move" ? transform.position : transform.localScale;
            path = args["path"] is Vector3[] nodes ? nodes.Prepend(from).ToArray() : null;
        }

        elapsed += Time.deltaTime;
        float t = time > 0 ? Math.Min(elapsed / time, 1) : 1;

        if (kind == "move") transform.position = path != null ? AlongPath(t) : Vector3.Lerp(from, new Vector3(Number(args, "x", from.x), Number(args, "y", from.y), from.z), t);
        if (kind == "scale") transform.localScale = Vector3.Lerp(from, (Vector3)args["scale"], t);
        if (kind == "punch")
        {
            // Swings about the first scale, dying away to it by the end.
            float swing = (float)Math.Sin(t * Math.PI * 4) * (1 - t);
            transform.localScale = new Vector3(from.x + Number(args, "x", 0) * swing, from.y + Number(args, "y", 0) * swing, from.z);
        }

        if (t >= 1) Destroy(this);
    }

    Vector3 AlongPath(float t)
    {
        float along = t * (path.Length - 1);
        int segment = Math.Min((int)along, path.Length - 2);
        return Vector3.Lerp(path[segment], path[segment + 1], along - segment);
    }
}

public class iTweenPath : Component
{
    public string pathName;
    public Vector3[] nodes;

    // The nodes of the path of that name in the loaded scene.
    public static Vector3[] GetPath(string requestedName) => FindObjectsOfType<iTweenPath>().First(p => p.pathName == requestedName).nodes;
}
