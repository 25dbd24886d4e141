/*
 * Adds a timed process to interactive raft items. Use starts it from ReadyToStart when CanStart
 * allows, OnUpdate adds frame time until MaxWorkTime is reached, and Use on a Finished item hands
 * over the result. Subclasses fill in the hooks and MaxWorkTime.
 */
namespace Controllers.CraftResources
{
    public class RaftInteractiveInTimeItemController : RaftInteractiveItemController
    {
        protected float CurrentWorkTime;
        protected float MaxWorkTime;
        protected float ProgressAmount;

        protected virtual void OnStartProcess() { }

        protected virtual void OnFinishProcess() { }

        protected virtual void UseOnFinished() { }

        public override void Use(Models.PlayerViewController player)
        {
            // Runs first so that Player is set before CanStart and the hooks read the inventory.
            base.Use(player);

            if (ItemState == InteractiveItemState.ReadyToStart && CanStart())
            {
                CurrentWorkTime = 0f;
                OnStartProcess();
                ItemState = InteractiveItemState.Working;
            }

            else if (ItemState == InteractiveItemState.Finished)
            {
                UseOnFinished();
            }
        }

        protected virtual bool CanStart()
        {
            return true;
        }

        public override float GetProgressAmount()
        {
            if (ItemState == InteractiveItemState.Finished)
            {
                return 1f;
            }
            // Elapsed time over the total, so 15 of 30 s gives 0.5; a finished item always reports
            // 1.
            return CurrentWorkTime / MaxWorkTime;
        }

        protected override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);

            if (ItemState == InteractiveItemState.Working)
            {
                if (CurrentWorkTime < MaxWorkTime)
                {
                    CurrentWorkTime += deltaTime;
                    ProgressAmount = CurrentWorkTime / MaxWorkTime;
                }
                else
                {
                    // Finishing happens on the frame after the time reaches the maximum; the
                    // elapsed time resets to 0 before the state changes and the finish hook runs.
                    CurrentWorkTime = 0f;
                    ItemState = InteractiveItemState.Finished;
                    OnFinishProcess();
                }
            }
        }
    }
}
