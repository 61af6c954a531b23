using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A timed UI sequence: each step fades its target widget over its duration after its delay. When
/// the last step ends, the finish handlers run once.
/// </summary>
public class AnimationSequence : MonoBehaviour
{
    [Serializable]
    public class Step
    {
        public UIWidget Target;
        public float Delay;
        public float Duration = 0.3f;
        public float FromAlpha;
        public float ToAlpha = 1f;
    }

    [SerializeField]
    private Step[] _steps;
    [SerializeField]
    private List<EventDelegate> _onFinished = new List<EventDelegate>();

    /// <summary>
    /// From Play to the end of the last step.
    /// </summary>
    public float Duration
    {
        get
        {
            float duration = 0f;
            foreach (var step in _steps)
                duration = Mathf.Max(duration, step.Delay + step.Duration);
            return duration;
        }
    }

    /// <summary>
    /// Playing again before the end starts over, and the finish handlers run once, at the new end.
    /// </summary>
    public void Play()
    {
        LeanTween.cancel(gameObject);
        foreach (var step in _steps)
        {
            var target = step.Target;
            if (target == null)
                continue;

            LeanTween.cancel(target.gameObject);
            target.alpha = step.FromAlpha;
            var to = step.ToAlpha;
            LeanTween.delayedCall(gameObject, step.Delay, () =>
                LeanTween.value(target.gameObject, target.alpha, to, step.Duration).setOnUpdate(v => target.alpha = v));
        }

        LeanTween.delayedCall(gameObject, Duration, () => EventDelegate.Execute(_onFinished));
    }
}
