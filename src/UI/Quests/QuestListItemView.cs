/*
 * List entry for one quest: holds a label, the quest and the QuestInfoView it belongs to.
 */
using Controllers.GameTasks;
using NGUI.Scripts.UI;
using UnityEngine;

namespace UI.Quests
{
    public class QuestListItemView : MonoBehaviour
    {
        public UILabel ItemLabel;

        private Quest _quest;
        private QuestInfoView _mainView;

        public void Initialize(QuestInfoView mainView, Quest quest)
        {
        }
    }
}
