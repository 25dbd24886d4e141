/*
 * Areas around the player that select which ambient sound plays.
 */
namespace Controllers.World.Wheather
{
    public enum PlayerSoundZone
    {
        None,
        UnderWater,
        Water,
        Beach,
        Forest,
        NightForest,
        Flatland
    }
}
