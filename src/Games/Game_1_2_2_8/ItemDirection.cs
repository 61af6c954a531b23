/*
 * Item directions clockwise from Up (0) to Left (3), so adding 1 modulo 4 turns right.
 */
namespace Games.Game_1_2_2_8
{
	public enum ItemDirection
	{
		Up,
		Right,
		Down,
		Left
	}
}
