// Stand-in for the iTween plug-in (not shipped): each call adds an iTween component to the
// GameObject that moves or shakes its transform over simulated time and removes itself at the
// end; Pause/Resume/Stop act on the tweens of a GameObject.
using UnityEngine;

public partial class iTween : MonoBehaviour
{
    string type;
    Vector3 start, target;
    float time, elapsed;
    bool isPaused;
    readonly System.Random random = new System.Random();

    static void Add(GameObject target, string type, Vector3 v, float time)
    {
        iTween t = target.AddComponent<iTween>();
        t.type = type; t.target = v; t.time = time; t.start = target.transform.position;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time) { Add(target, "move", position, time); }
    public static void ShakePosition(GameObject target, Vector3 amount, float time) { Add(target, "shake", amount, time); }
    public static void Pause(GameObject target) { foreach (iTween t in target.GetComponents<iTween>()) t.isPaused = true; }
    public static void Resume(GameObject target) { foreach (iTween t in target.GetComponents<iTween>()) t.isPaused = false; }

    /// <summary>Stops the tweens of that type ("shakeposition", "moveto"...); a shake puts the
    /// object back where it started.</summary>
    public static void Stop(GameObject target, string type)
    {
        foreach (iTween t in target.GetComponents<iTween>())
            if (type.ToLower().StartsWith(t.type)) t.End();
    }

    void End()
    {
        if (type == "shake") transform.position = start;
        Destroy(this);
    }

    void Update()
    {
        if (isPaused) return;
        elapsed += Time.deltaTime;
        float f = time > 0 ? Mathf.Clamp01(elapsed / time) : 1f;
        if (type == "move") transform.position = Vector3.Lerp(start, target, f);
        else
        {
            float k = 1f - f;
            transform.position = start + new Vector3(target.x * k * (float)(random.NextDouble() * 2 - 1),
                target.y * k * (float)(random.NextDouble() * 2 - 1), target.z * k * (float)(random.NextDouble() * 2 - 1));
        }
        if (f >= 1f) End();
    }
}
