using System;
using Models.Items;
using Models.Items.SpecialItems;

namespace Controllers.PlayerActions
{
    /// <summary>
    /// A swing of the equipped melee item: OnAttackTime fires when the item's attack time has passed
    /// (the moment the blow lands), and the action is done.
    /// </summary>
    public class MeleeAttack : BasePlayerAction
    {
        private const float DefaultAttackTime = 0.5f;

        public event Action OnAttackTime;

        private float _timeLeft;

        public override void Init()
        {
            base.Init();
            var itemController = GameManager.Instance.LevelManager.Player.PlayerEquipmentController.GetCurrentItemController();
            var item = itemController != null && itemController.SelectedItem != null ? itemController.SelectedItem.Item : null;
            _timeLeft = item is ItemTool tool ? tool.AttackTime : item is RaftBaseHandItem handItem ? handItem.AttackTime : 0f;
            if (_timeLeft <= 0f)
            {
                _timeLeft = DefaultAttackTime;
            }
        }

        public override void OnUpdate(float deltaTime)
        {
            if (IsDone)
            {
                return;
            }

            _timeLeft -= deltaTime;
            if (_timeLeft <= 0f)
            {
                IsDone = true;
                if (OnAttackTime != null)
                {
                    OnAttackTime();
                }
            }
        }
    }
}
