namespace TPC_Controller.AI
{
    /// <summary>
    /// A job an AIController runs: Start when it becomes the active job, Update every FixedUpdate,
    /// and Break or Complete to end it, which frees the controller.
    /// </summary>
    public abstract class AbstractAIJob
    {
        protected AIController aiController;

        public virtual void Start(AIController controller)
        {
            aiController = controller;
        }

        public abstract void Update(float deltaTime);

        public virtual void Break()
        {
            aiController.OnJobFinished(this);
        }

        public virtual void Complete(bool result)
        {
            aiController.OnJobFinished(this);
        }
    }
}
