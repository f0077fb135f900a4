/*
 * Dropping is done by breaking the master's hold on the same submissive object; the drop
 * interaction keeps no state of its own.
 */
namespace TPC_Controller.DZInteractiveObject
{
    public class DropInteraction : Interaction
    {
        #region Link
        public DropInteraction(InteractiveObject masterObject, InteractiveObject submissiveObject ) : base(masterObject, submissiveObject)
        {
        }
        #endregion

        #region BaseOverrides
        protected override void VirtualStart()
        {
            // Only a hold owned by this master on the same object qualifies, and the first match
            // ends the search; with no match, nothing happens.
            foreach (Interaction item in MasterObject.ActiveInteractions)
            {
                if (item.MasterObject == MasterObject && item.SubmissiveObject == SubmissiveObject && item is HoldInteraction)
                {
                    item.Break();
                    return;
                }
            }
        }
        #endregion
    }
}
