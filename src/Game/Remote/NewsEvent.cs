/*
 * Action that a news item triggers. None is 0, which makes it the default value.
 */
namespace Game.Remote
{
    public enum NewsEvent
    {
        None,
        OpenUrl,
        OpenGame,
        Share
    }
}
