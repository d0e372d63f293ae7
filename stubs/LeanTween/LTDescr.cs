// Stand-in for the LeanTween tween library: a tween's description.
using System;
using UnityEngine;

public enum LeanTweenType { once, clamp }

public class LTDescr
{
    internal GameObject target;
    internal float time, start;
    internal Action apply, onComplete;
    internal LeanTweenType loopType = LeanTweenType.once;

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    // clamp repeats the tween from its start until it is cancelled.
    public LTDescr setLoopType(LeanTweenType loopType)
    {
        this.loopType = loopType;
        return this;
    }
}
