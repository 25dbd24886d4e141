/*
 * State machine of a BasicLifeForm; every state gets the life form as StateParams. The base states
 * set the move speed and animation of idling, walking, running and dying; a dead animal counts
 * as hunted by the player.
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

        public virtual void Activate()
        {
            GoTo<BaseIdleState>();
        }

        public abstract void CalculateFear();

        public abstract void Move(PathTarget target);

        public class BaseIdleState : State<BasicLifeForm>
        {
            public override void Enter()
            {
                StateParams.NavigationAgent.MoveSpeed = 0f;
                StateParams.SetAnimationState("Idle");
            }
        }

        public class BaseWalkState : State<BasicLifeForm>
        {
            public override void Enter()
            {
                StateParams.NavigationAgent.MoveSpeed = StateParams.WalkSpeed;
                StateParams.SetAnimationState("Walk");
            }
        }

        public class BaseRunState : State<BasicLifeForm>
        {
            public override void Enter()
            {
                StateParams.NavigationAgent.MoveSpeed = StateParams.RunSpeed;
                StateParams.SetAnimationState("Run");
            }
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
