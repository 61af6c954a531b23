/*
 * Item directions clockwise from Up (0) to Left (3), with Down (2) opposite Up.
 */
namespace Games.Game_1_2_3_7
{
	public enum ItemDirection
	{
		Up,
		Right,
		Down,
		Left
	}
}
