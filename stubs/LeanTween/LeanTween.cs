// Stand-in for the LeanTween tween library: a tween applies its end value once its time has passed, then runs its completion.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static GameObject runner;

    public static void cancel(GameObject gameObject) { tweens.RemoveAll(t => t.target == gameObject); }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        return Add(gameObject, time, () => gameObject.transform.localScale = to);
    }

    public static LTDescr color(RectTransform rectTrans, Color to, float time)
    {
        return Add(rectTrans.gameObject, time, () =>
        {
            var graphic = rectTrans.GetComponent<UnityEngine.UI.Graphic>();
            if (graphic != null) graphic.color = to;
        });
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        return Add(gameObject, time, () =>
        {
            Vector3 p = gameObject.transform.localPosition;
            gameObject.transform.localPosition = new Vector3(p.x, to, p.z);
        });
    }

    public static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time)
    {
        Quaternion end = gameObject.transform.localRotation * Quaternion.AngleAxis(add, axis);
        return Add(gameObject, time, () => gameObject.transform.localRotation = end);
    }

    static LTDescr Add(GameObject target, float time, Action apply)
    {
        if (runner == null)
        {
            tweens.Clear();
            runner = new GameObject("~LeanTween");
            runner.AddComponent<LeanTweenRunner>();
            UnityEngine.Object.DontDestroyOnLoad(runner);
        }
        var tween = new LTDescr { target = target, time = time, start = Time.time, apply = apply };
        tweens.Add(tween);
        return tween;
    }

    internal static void Update()
    {
        foreach (LTDescr t in tweens.ToArray())
        {
            if (!tweens.Contains(t) || Time.time < t.start + t.time) continue;
            if (t.target == null)
            {
                tweens.Remove(t);
                continue;
            }
            // Only the end value is set here. LeanTween itself moves the value toward it on every
            // frame of the tween's time.
            t.apply();
            if (t.loopType == LeanTweenType.clamp)
            {
                t.start = Time.time;
                continue;
            }
            tweens.Remove(t);
            if (t.onComplete != null) t.onComplete();
        }
    }
}

class LeanTweenRunner : MonoBehaviour
{
    void Update() { LeanTween.Update(); }
}
