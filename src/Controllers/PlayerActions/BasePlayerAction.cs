namespace Controllers.PlayerActions
{
    /// <summary>
    /// A timed player action; the player updates it every frame and drops it once it is done.
    /// </summary>
    public abstract class BasePlayerAction
    {
        public bool IsDone { get; protected set; }

        public virtual void Init()
        {
            IsDone = false;
        }

        public abstract void OnUpdate(float deltaTime);
    }
}
