/*
 * Quest panel with a header (icon, title, description), a conditions grid and a quest list grid,
 * each grid paired with an item prefab and a list of item views. Initialize stores the
 * GameManager.
 */
using System.Collections.Generic;
using Controllers;
using Controllers.GameTasks;
using NGUI.Scripts.Interaction;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;

namespace UI.Quests
{
    public class QuestInfoView : MonoBehaviour
    {
        public UISprite TaskIcon;
        public UILabel TaskTitle;
        public UILabel TaskDescription;
        public UIGrid QuestConditionsGrid;
        public GameObject QuestConditionItemPrefab;

        public UIGrid QuestListGrid;
        public GameObject QuestListItemPrefab;

        private GameManager _gameManager;
        private Quest _quest;
        private Quest _selectedQuest;

        private List<QuestConditionItem> _questConditions;
        private List<QuestListItemView> _questList;

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
        }
    }
}
