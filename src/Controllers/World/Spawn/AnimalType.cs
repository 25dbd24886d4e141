/*
 * Kinds of animal that can be spawned, with None for no animal.
 */
namespace Controllers.World.Spawn
{
    public enum AnimalType
    {
        None,
        Bear,
        Boar,
        Deer,
        Rabbit
    }
}
