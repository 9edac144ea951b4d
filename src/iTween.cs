/*
 * Runs one move or rotate animation per added component. MoveTo and RotateTo add a new iTween to
 * the target and copy settings from a Hashtable, which Hash builds from key/value pairs. Update
 * first waits out the delay. On its first active frame it records the starting position or Euler
 * angles, then interpolates linearly toward the goal each frame. At the end it sends the
 * oncomplete message to the callback object, which defaults to the target, and then removes
 * itself.
 */
using System.Collections;
using UnityEngine;

//补间动画：在给定时间内把物体移动/旋转到目标值，完成后向回调对象发送oncomplete消息
public class iTween : MonoBehaviour
{
    private bool isRotate;
    private Vector3 from;
    private Vector3 to;
    private float time;
    private float delay;
    private float elapsed;
    private bool started;
    private string oncomplete;
    private object oncompleteparams;
    private GameObject oncompletetarget;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        // A trailing key with no value after it is dropped; for example, Hash("a", 1, "b") keeps
        // only "a".
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, false, (Vector3)args["position"]);
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, args, true, (Vector3)args["rotation"]);
    }

    public static void RotateTo(GameObject target, Vector3 rotation, float time)
    {
        Launch(target, Hash("rotation", rotation, "time", time), true, rotation);
    }

    private static void Launch(GameObject target, Hashtable args, bool rotate, Vector3 to)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.isRotate = rotate;
        tween.to = to;
        tween.time = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
        tween.delay = args.ContainsKey("delay") ? System.Convert.ToSingle(args["delay"]) : 0f;
        // A Hashtable returns null for a missing key, so leaving out "oncomplete" or
        // "oncompleteparams" gives null and no callback fires.
        tween.oncomplete = args["oncomplete"] as string;
        tween.oncompleteparams = args["oncompleteparams"];
        tween.oncompletetarget = args.ContainsKey("oncompletetarget") ? args["oncompletetarget"] as GameObject : target;
    }

    void Update()
    {
        if (delay > 0f)
        {
            delay -= Time.deltaTime;
            return;
        }
        if (!started)
        {
            started = true;
            // The start is sampled here, after the delay, so any movement made during the delay is
            // kept as the starting point.
            from = isRotate ? transform.eulerAngles : transform.position;
        }
        elapsed += Time.deltaTime;
        // A zero or negative time goes straight to t = 1, so the tween finishes and fires its
        // callback in one frame.
        float t = time <= 0f ? 1f : Mathf.Clamp01(elapsed / time);
        Vector3 value = Vector3.Lerp(from, to, t);
        if (isRotate)
        {
            transform.eulerAngles = value;
        }
        else
        {
            transform.position = value;
        }
        if (t >= 1f)
        {
            if (!string.IsNullOrEmpty(oncomplete) && oncompletetarget != null)
            {
                oncompletetarget.SendMessage(oncomplete, oncompleteparams);
            }
            Destroy(this);
        }
    }
}
