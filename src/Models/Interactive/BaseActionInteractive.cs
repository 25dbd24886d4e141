/*
 * Counts down a timed action. Init sets the duration and clears IsFinished, and each Update
 * subtracts the elapsed time until the remaining time reaches zero.
 */
namespace Models.Interactive
{
    public class BaseActionInteractive
    {
        public bool IsFinished { get; protected set; }
        protected float ActionTime;
        protected bool IsInitialized;

        public void Init(float actionTime)
        {
            ActionTime = actionTime;
            IsFinished = false;
            IsInitialized = true;
        }

        public virtual void Update(float deltaTime)
        {
            // Update does nothing before Init or after the action has finished. For example,
            // Init(2) followed by four Update(0.5) calls sets IsFinished.
            if (IsFinished || !IsInitialized) return;

            ActionTime -= deltaTime;
            if (ActionTime <= 0)
            {
                IsFinished = true;
            }
        }
    }
    
}
