/*
 * Shows one quest condition: its description, looked up as a localization key, and a completion
 * sprite that is visible only while the condition is completed. UpdateView can be called again to
 * refresh both.
 */
using Controllers.GameTasks;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;

namespace UI.Quests
{
    public class QuestConditionItem : MonoBehaviour
    {
        public UILabel DescriptionLabel;
        public UISprite CompletedSprite;

        private QuestCondition _condition;

        public void Init(QuestCondition condition)
        {
            _condition = condition;
            UpdateView();
        }

        public void UpdateView()
        {
            DescriptionLabel.text = Localization.Get(_condition.LocalizedDescription);
            CompletedSprite.gameObject.SetActive(_condition.Completed);
        }
    }
}
