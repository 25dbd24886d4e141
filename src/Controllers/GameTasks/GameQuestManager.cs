/*
 * Holds quest data: a map of quests by string key, the current quest, and the GameManager passed
 * to Initialize; nothing here loads quests or tracks progress.
 */
namespace Controllers.GameTasks
{
    using System.Collections.Generic;

    using ThirdParty.JSON;


    using UnityEngine;

    using WorkWithFiles;

    public class GameQuestManager : MonoBehaviour
    {
        public Dictionary<string,Quest> Quests = new Dictionary<string, Quest>();

        public Quest CurrentQuest;

        private GameManager _gameManager;

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
        }
    }

    public class Quest
    {
        public string LocalizedName;
        public string LocalizedDescription;
        public List<QuestCondition> Conditions;

        public bool Completed;
    }

    public class QuestCondition
    {
        public QuestConditionType QuestConditionType;
        public string LocalizedDescription;
        public string ItemId;
        /// <summary>
        /// Amount is paired with ItemId and QuestConditionType, and each condition has its own
        /// Completed flag apart from the quest's.
        /// </summary>
        public int Amount;
        public bool Completed;
    }
}
