/*
 * Four compass directions in clockwise order from North, numbered 0 to 3.
 */
namespace Games.Game_1_2_2_10
{
    public enum ArrowDirection
    {
        North,
        East,
        South,
        West
    }
}
