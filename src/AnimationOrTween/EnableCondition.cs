/*
 * What to do with a disabled object before playing an animation on it. DoNothing is 0 and the
 * default value.
 */
namespace AnimationOrTween
{
    public enum EnableCondition
    {
        DoNothing 			 = 0,
        EnableThenPlay 		 = 1,
        IgnoreDisabledState  = 2,
    }
}
