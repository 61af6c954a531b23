// Stand-in for NGUI's ActiveAnimation: plays a legacy Animation clip, activating the object first
// when asked, and deactivates it when the clip ends when asked.
using AnimationOrTween;
using UnityEngine;

public class ActiveAnimation : MonoBehaviour
{
    Animation _animation;
    Direction _direction;
    DisableCondition _disable;
    bool _waiting;

    public static ActiveAnimation Play(Animation anim, string clipName)
    {
        return Play(anim, clipName, Direction.Forward, EnableCondition.DoNothing, DisableCondition.DoNotDisable);
    }

    public static ActiveAnimation Play(Animation anim, string clipName, Direction playDirection,
        EnableCondition enableBeforePlay, DisableCondition disableCondition)
    {
        if (!anim.gameObject.activeInHierarchy)
        {
            if (enableBeforePlay != EnableCondition.EnableThenPlay) return null;
            NGUITools.SetActive(anim.gameObject, true);
        }
        var active = anim.GetComponent<ActiveAnimation>() ?? anim.gameObject.AddComponent<ActiveAnimation>();
        active._animation = anim;
        active._direction = playDirection;
        active._disable = disableCondition;
        // Always plays forward, whereas NGUI plays a Reverse direction backwards; the direction is
        // kept here only for the disable check in Update.
        active._waiting = anim.Play(clipName);
        active.enabled = true;
        return active;
    }

    void Update()
    {
        if (!_waiting || _animation == null || _animation.isPlaying) return;
        _waiting = false;
        if ((int)_disable == (int)_direction && _disable != DisableCondition.DoNotDisable) NGUITools.SetActive(gameObject, false);
    }
}
