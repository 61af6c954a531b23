/*
 * Three character body parts: Head 0, Tors 1 and Legs 2.
 */
namespace Game.Characters
{
    public enum BodyType
    {
        Head,
        Tors,
        Legs,    
    }
}
