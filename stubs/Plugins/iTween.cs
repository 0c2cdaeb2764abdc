// Stand-in for the iTween animation plugin: RotateTo turns an object to the "rotation" (euler angles)
// of its argument table over "time" seconds after "delay", eased by "easeType", and then calls
// "oncomplete" (an Action, or a method name sent to "oncompletetarget" or the object). It runs as a
// component on the object, driven by the engine's frame loop, and goes when done.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeOutCubic
    }

    private Vector3 from;
    private Vector3 to;
    private float time = 1f;
    private float delay;
    private EaseType easeType = EaseType.linear;
    private object onComplete;
    private GameObject onCompleteTarget;
    private float elapsed;

    public static void RotateTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.from = target.transform.eulerAngles;
        tween.to = (Vector3)args["rotation"];
        if (args.ContainsKey("time")) tween.time = Convert.ToSingle(args["time"]);
        if (args.ContainsKey("delay")) tween.delay = Convert.ToSingle(args["delay"]);
        if (args.ContainsKey("easeType")) tween.easeType = (EaseType)args["easeType"];
        tween.onComplete = args["oncomplete"];
        tween.onCompleteTarget = args["oncompletetarget"] as GameObject ?? target;
    }

    private void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay)
        {
            return;
        }
        float t = time > 0f ? Mathf.Clamp01((elapsed - delay) / time) : 1f;
        float eased = easeType == EaseType.easeOutCubic ? 1f - (1f - t) * (1f - t) * (1f - t) : t;
        transform.eulerAngles = from + (to - from) * eased;
        if (t < 1f)
        {
            return;
        }
        Destroy(this);
        if (onComplete is Action action) action();
        else if (onComplete is string method) onCompleteTarget.SendMessage(method);
    }
}
