/*
 * Display state of a daily bonus: past, today, future or taken.
 */
namespace Controllers.GiveawaySystem
{
    public enum DailyBonusState
    {
        Past,
        Now,
        Future,
        Taken
    }
}
