// Stand-in for LeanTween: tweens and delayed calls that run on the engine's simulated clock,
// interpolating for real, keyed by the GameObject they belong to.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Has only the setters the game calls, where the library's LTDescr carries many more, such as
/// setEase and setDelay.
/// </summary>
public class LTDescr
{
    internal GameObject Owner;
    internal bool HasOwner;
    internal float Time, Elapsed;
    internal int StartFrame;
    internal Action<float> Step;
    internal Action<float> OnUpdateFloat;
    internal Action<Color> OnUpdateColor;
    internal Action OnComplete;
    internal bool Done;

    public LTDescr setOnUpdate(Action<float> onUpdate) { OnUpdateFloat = onUpdate; return this; }
    public LTDescr setOnUpdate(Action<Color> onUpdate) { OnUpdateColor = onUpdate; return this; }
    public LTDescr setOnComplete(Action onComplete) { OnComplete = onComplete; return this; }
}

public class LeanTween : MonoBehaviour
{
    static readonly List<LTDescr> _tweens = new List<LTDescr>();
    static bool _hooked;

    static LTDescr Add(GameObject owner, float time, Action<float> step)
    {
        // Tweens tick from Scene.FrameUpdate, hooked by the first tween, where the library creates
        // a hidden GameObject carrying LeanTween and ticks in its Update.
        if (!_hooked)
        {
            _hooked = true;
            Scene.FrameUpdate += Update;
        }
        var d = new LTDescr { Owner = owner, HasOwner = owner != null, Time = time, Step = step, StartFrame = UnityEngine.Time.frameCount };
        _tweens.Add(d);
        return d;
    }

    /// <summary>Each frame after the one it was made in, every tween moves on by a frame's time.</summary>
    static void Update()
    {
        foreach (var d in _tweens.ToArray())
        {
            if (d.Done || d.StartFrame == UnityEngine.Time.frameCount) continue;
            if (d.HasOwner && d.Owner == null) { d.Done = true; continue; }
            d.Elapsed += UnityEngine.Time.deltaTime;
            var ratio = d.Time <= 0f ? 1f : Mathf.Clamp01(d.Elapsed / d.Time);
            if (d.Step != null) d.Step(ratio);
            if (ratio < 1f || d.Done) continue;
            d.Done = true;
            if (d.OnComplete != null) d.OnComplete();
        }
        _tweens.RemoveAll(d => d.Done);
    }

    public static LTDescr delayedCall(float delayTime, Action callback) { return delayedCall(null, delayTime, callback); }

    public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback)
    {
        return Add(gameObject, delayTime, null).setOnComplete(callback);
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        LTDescr d = null;
        d = Add(gameObject, time, r => { if (d.OnUpdateFloat != null) d.OnUpdateFloat(from + (to - from) * r); });
        return d;
    }

    public static LTDescr value(GameObject gameObject, Color from, Color to, float time)
    {
        LTDescr d = null;
        d = Add(gameObject, time, r => { if (d.OnUpdateColor != null) d.OnUpdateColor(Color.Lerp(from, to, r)); });
        return d;
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        var t = gameObject.transform;
        var from = t.position;
        return Add(gameObject, time, r => t.position = Vector3.Lerp(from, to, r));
    }

    public static LTDescr move(GameObject gameObject, Transform to, float time)
    {
        var t = gameObject.transform;
        var from = t.position;
        return Add(gameObject, time, r => t.position = Vector3.Lerp(from, to.position, r));
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        var t = gameObject.transform;
        var from = t.localPosition;
        return Add(gameObject, time, r => t.localPosition = Vector3.Lerp(from, to, r));
    }

    public static void cancel(GameObject gameObject) { cancel(gameObject, false); }

    /// <summary>Stops the tweens of that object; with callOnComplete their end runs now.</summary>
    public static void cancel(GameObject gameObject, bool callOnComplete)
    {
        foreach (var d in _tweens.ToArray())
        {
            if (d.Done || !d.HasOwner || !ReferenceEquals(d.Owner, gameObject)) continue;
            d.Done = true;
            if (callOnComplete && d.OnComplete != null) d.OnComplete();
        }
    }

    /// <summary>Drops every tween, for a fresh start in the same process.</summary>
    internal static void Clear() { _tweens.Clear(); }
}
