using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays its sequences together; when the longest one ends, its own finish handlers run once.
/// </summary>
public class AnimationSequenceGroup : MonoBehaviour
{
    [SerializeField]
    private AnimationSequence[] _sequences;
    [SerializeField]
    private List<EventDelegate> _onFinished = new List<EventDelegate>();

    public void Play()
    {
        float duration = 0f;
        foreach (var sequence in _sequences)
        {
            sequence.Play();
            duration = Mathf.Max(duration, sequence.Duration);
        }

        LeanTween.cancel(gameObject);
        LeanTween.delayedCall(gameObject, duration, () => EventDelegate.Execute(_onFinished));
    }
}
