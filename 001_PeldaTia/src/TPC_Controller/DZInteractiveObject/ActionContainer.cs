/*
 * Base for action holders: constructing one registers it with the TPCController on the given
 * transform, which replays its known actions into these overridable hooks.
 */
using RootMotion.FinalIK;
using UnityEngine;

namespace TPC_Controller.DZInteractiveObject
{
    public class ActionContainer : ITPCActionsHandler
    {
        public ActionContainer(Transform tpcController)
        {
            tpcController.GetComponent<TPCController>().AddHandler(this);
        }
        
        public virtual void AddTPCAction(TPCAbstractAction action)
        {
        }

        public virtual void RemoveTPCAction(TPCAbstractAction action)
        {
        }
    }
}
