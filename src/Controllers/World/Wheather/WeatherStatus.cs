/*
 * Phases a weather effect passes through, from starting to stopped.
 */
namespace Controllers.World.Wheather
{
    public enum WeatherStatus
    {
        None,
        Starting,
        InProgress,
        Finishing,
        Stopped,
    }
}
