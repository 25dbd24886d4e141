/*
 * Kinds of quest condition: having something or getting it.
 */
namespace Controllers.GameTasks
{
    public enum QuestConditionType
    {
        Have,
        Get
    }
}
