/*
 * Base for a relation between a master object and an optional submissive one. Start registers the
 * interaction in both objects' active lists and listens to their add and remove events, then calls
 * VirtualStart. Break undoes this in the same order and then calls VirtualBreak. Only the master's
 * Update drives the interaction's Update.
 */
using UnityEngine;

namespace TPC_Controller.DZInteractiveObject
{
    public abstract class Interaction
    {
        private InteractiveObject masterObject;
        private InteractiveObject submissiveObject;

        public Interaction(InteractiveObject masterObject, InteractiveObject submissiveObject)
        {
            this.masterObject = masterObject;
            this.submissiveObject = submissiveObject;
        }

        public InteractiveObject MasterObject {  get { return masterObject; } }
        public InteractiveObject SubmissiveObject { get { return submissiveObject; } }

        /// <summary>
        /// Registration comes before subscribing, so the interaction does not receive its own add
        /// event. It also comes before VirtualStart, so subclasses see themselves in
        /// MasterObject.ActiveInteractions.
        /// </summary>
        public void Start()
        {
            masterObject.AddActiveInteraction(this);
            masterObject.OnAddActiveInteraction += OnAddInteractionOnMaster;
            masterObject.OnRemoveActiveInteraction += OnRemoveInteractionOnMaster;

            if(submissiveObject != null)
            {
                submissiveObject.AddActiveInteraction(this);
                submissiveObject.OnAddActiveInteraction += OnAddInteractionOnSubmessive;
                submissiveObject.OnRemoveActiveInteraction += OnRemoveInteractionOnSubmessive;
            }
            VirtualStart();
        }
        protected virtual void VirtualStart()
        {

        }

        protected virtual void VirtualComplete()
        {

        }

        /// <summary>
        /// Unregistering fires the remove event while this interaction is still subscribed, so its
        /// OnRemoveInteractionOnMaster hook receives itself. A second Break fires the remove events
        /// and VirtualBreak again.
        /// </summary>
        public void Break()
        {
            masterObject.RemoveActiveInteraction(this);
            masterObject.OnAddActiveInteraction -= OnAddInteractionOnMaster;
            masterObject.OnRemoveActiveInteraction -= OnRemoveInteractionOnMaster;

            if (submissiveObject != null)
            {
                submissiveObject.RemoveActiveInteraction(this);
                submissiveObject.OnAddActiveInteraction -= OnAddInteractionOnSubmessive;
                submissiveObject.OnRemoveActiveInteraction -= OnRemoveInteractionOnSubmessive;
            }

            VirtualBreak();
        }
        protected virtual void VirtualBreak()
        {

        }

        public virtual void Update(float deltaTime)
        {

        }

        protected virtual void OnAddInteractionOnMaster(Interaction intr)
        {

        }
        protected virtual void OnRemoveInteractionOnMaster(Interaction intr)
        {

        }

        protected virtual void OnAddInteractionOnSubmessive(Interaction intr)
        {

        }
        protected virtual void OnRemoveInteractionOnSubmessive(Interaction intr)
        {

        }
    }
}
