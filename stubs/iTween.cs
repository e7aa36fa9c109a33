// Replacement for iTween, which no registry serves: MoveTo and ScaleTo put a tween on the
// object, which moves or scales it linearly over the time given and then removes itself. A new
// tween replaces one still running on the same object.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    bool scales;
    Vector3 from, to;
    float time, elapsed;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Begin(target, false, (Vector3)args["position"], (float)args["time"]);
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        Begin(target, true, scale, time);
    }

    static void Begin(GameObject target, bool scales, Vector3 to, float time)
    {
        iTween running = target.GetComponent<iTween>();
        if (running != null)
            Destroy(running);
        iTween tween = target.AddComponent<iTween>();
        tween.scales = scales;
        tween.from = scales ? target.transform.localScale : target.transform.position;
        tween.to = to;
        tween.time = time;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        Vector3 now = from + (to - from) * Mathf.Clamp(elapsed / time, 0, 1);
        if (scales)
            transform.localScale = now;
        else
            transform.position = now;
        if (elapsed >= time)
            Destroy(this);
    }
}
