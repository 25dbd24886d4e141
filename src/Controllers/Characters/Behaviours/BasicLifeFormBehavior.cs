/*
 * State machine of a BasicLifeForm; every state gets the life form as StateParams. The idle, walk
 * and run states are the bases of a behaviour's own; the dead state stops the animal, plays its
 * death and counts it as hunted by the player.
 */
using Controllers.ZoneSystem;
using Models;
using Tools.FiniteStateMachine;

namespace Controllers.Characters.Behaviours
{
    public abstract class BasicLifeFormBehavior : FiniteStateMachine<BasicLifeForm>
    {
        protected BasicLifeFormBehavior(BasicLifeForm lifeForm) : base(lifeForm)
        {
        }

        public abstract void Activate();

        public abstract void CalculateFear();

        public abstract void Move(PathTarget target);

        public class BaseIdleState : State<BasicLifeForm>
        {
        }

        public class BaseWalkState : State<BasicLifeForm>
        {
        }

        public class BaseRunState : State<BasicLifeForm>
        {
        }

        public class BaseDeadState : State<BasicLifeForm>
        {
            public override void Enter()
            {
                StateParams.NavigationAgent.MoveSpeed = 0f;
                StateParams.SetAnimationState("Death");

                var player = StateParams.Player;
                player.PlayerHunted++;
                var achievements = player.GameManager.DataManager.SocialManager.AchievementsController;
                achievements.Increment(AchievementType.BeginnerHunter, 1);
                achievements.Increment(AchievementType.Hunter, 1);
                achievements.Increment(AchievementType.ProfessionalHunter, 1);
            }
        }
    }
}
