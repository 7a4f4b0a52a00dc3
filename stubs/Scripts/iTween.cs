// Stand-in for the iTween animation script (a third-party asset): the called members only.
// ScaleTo scales the object to the target x/y/z over "time" seconds (eased linearly here).
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Transform target;
    Vector3 from, to;
    float start, duration;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Vector3 now = target.transform.localScale;
        iTween tween = target.AddComponent<iTween>();
        tween.target = target.transform;
        tween.from = now;
        tween.to = new Vector3(Number(args, "x", now.x), Number(args, "y", now.y), Number(args, "z", now.z));
        tween.start = Time.time;
        tween.duration = Number(args, "time", 1f);
    }

    static float Number(Hashtable args, string key, float fallback)
    {
        return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : fallback;
    }

    void Update()
    {
        float t = duration <= 0 ? 1f : Mathf.Clamp01((Time.time - start) / duration);
        target.localScale = Vector3.Lerp(from, to, t);
        if (t >= 1f) Destroy(this);
    }
}
