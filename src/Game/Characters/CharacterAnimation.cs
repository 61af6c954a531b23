/*
 * Character animation states numbered from 1, so Stay is 1 and Think is 6, and the default value 0
 * names no member.
 */
namespace Game.Characters
{
    public enum CharacterAnimation
    {
        Stay = 1,
        Happy,
        Exultancy,
        Depressed,
        Verydepressed,
        Think
    }
}
