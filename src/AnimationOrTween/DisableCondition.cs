/*
 * Whether an animated object is disabled afterwards, keyed by the sign of the finishing direction.
 */
namespace AnimationOrTween
{
    public enum DisableCondition
    {
        DisableAfterReverse = -1,
        DoNotDisable 		=  0,
        DisableAfterForward =  1,
    }
}
