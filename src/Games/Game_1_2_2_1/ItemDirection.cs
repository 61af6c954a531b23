/*
 * Four item directions in clockwise order from Up, numbered 0 to 3.
 */
namespace Games.Game_1_2_2_1
{
	public enum ItemDirection
	{
		Up,
		Right,
		Down,
		Left
	}
}
