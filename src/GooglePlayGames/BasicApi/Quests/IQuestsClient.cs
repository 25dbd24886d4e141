/*
 * Progress states of a quest milestone, and the possible results of accepting a quest.
 */
namespace GooglePlayGames.BasicApi.Quests
{
    /// <summary>
    /// Values count up from 1 in order of progress: not begun, begun, done but unclaimed, claimed.
    /// </summary>
    public enum MilestoneState
    {
        NotStarted = 1,
        NotCompleted = 2,
        CompletedNotClaimed = 3,
        Claimed = 4,
    }

    /// <summary>
    /// Zero is success; every other value names why acceptance failed.
    /// </summary>
    public enum QuestAcceptStatus
    {
        /// The quest was successfully accepted.
        Success = 0,

        /// The quest was not accepted because the quest ID was invalid.
        BadInput = 1,

        /// The service encountered a fatal internal error.
        InternalError = 2,

        /// The player is not authorized to accept the quest.
        NotAuthorized = 3,

        /// The service could not accept the quest because the connection to the
        /// service timed out.
        Timeout = 4,

        /// The quest is no longer available.
        QuestNoLongerAvailable = 5,

        /// The quest has not been started yet (the start time is in the future).
        QuestNotStarted = 6,
    }
}
