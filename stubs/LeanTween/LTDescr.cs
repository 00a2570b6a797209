// Stand-in for LeanTween's LTDescr: one running tween and its settings.
using System;
using UnityEngine;

public class LTDescr
{
    internal enum Kind { Value, Scale, MoveLocal }

    readonly GameObject target;
    readonly Kind kind;
    readonly float from, to, time;
    readonly Vector3 fromVec, toVec;
    float passed;
    Action<float> onUpdate;
    bool ignoreTimeScale;
    LeanTweenType ease = LeanTweenType.linear;

    internal LTDescr(GameObject target, Kind kind, float from, float to, Vector3 fromVec, Vector3 toVec, float time)
    {
        this.target = target;
        this.kind = kind;
        this.from = from;
        this.to = to;
        this.fromVec = fromVec;
        this.toVec = toVec;
        this.time = time;
    }

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        this.onUpdate = onUpdate;
        return this;
    }

    public LTDescr setIgnoreTimeScale(bool ignoreTimeScale)
    {
        this.ignoreTimeScale = ignoreTimeScale;
        return this;
    }

    public LTDescr setEase(LeanTweenType ease)
    {
        this.ease = ease;
        return this;
    }

    // Advances one frame; true when the tween is finished or its object is gone.
    internal bool Step()
    {
        if (target == null) return true;
        passed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        float t = time > 0f ? Mathf.Clamp01(passed / time) : 1f;
        if (ease == LeanTweenType.easeOutQuad) t = t * (2f - t);
        if (onUpdate != null) onUpdate(from + (to - from) * t);
        if (kind == Kind.Scale) target.transform.localScale = fromVec + (toVec - fromVec) * t;
        else if (kind == Kind.MoveLocal) target.transform.localPosition = fromVec + (toVec - fromVec) * t;
        return passed >= time;
    }
}
