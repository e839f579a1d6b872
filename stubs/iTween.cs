// Replacement for the iTween tweening library, with the members that src/ calls: ScaleTo moves the
// local scale to the given values over "time" seconds on the "easetype" curve, then removes itself.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutElastic }

    Vector3 from, to;
    float duration, elapsed;
    bool unscaled;
    EaseType ease;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        Vector3 s = target.transform.localScale;
        tween.from = s;
        tween.to = new Vector3(Get(args, "x", s.x), Get(args, "y", s.y), Get(args, "z", s.z));
        tween.duration = Get(args, "time", 1);
        tween.unscaled = args["ignoretimescale"] is bool b && b;
        tween.ease = args["easetype"] is EaseType e ? e : EaseType.linear;
    }

    static float Get(Hashtable args, string key, float fallback) => args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : fallback;

    void Update()
    {
        elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
        float t = Mathf.Clamp01(duration > 0 ? elapsed / duration : 1);
        float k = ease == EaseType.easeOutElastic && t < 1
            ? Mathf.Pow(2, -10 * t) * Mathf.Sin((t * 10 - 0.75f) * 2 * Mathf.PI / 3) + 1
            : t;
        transform.localScale = from + (to - from) * k;
        if (t >= 1) Destroy(this);
    }
}
