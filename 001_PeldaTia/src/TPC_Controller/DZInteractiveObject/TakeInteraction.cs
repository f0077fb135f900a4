/*
 * Begins picking up a takeable object. VirtualStart breaks itself when the object has any other
 * active interaction or when the master runs another TakeInteraction. If the master already holds
 * the object, it calls StartTakeInteraction at once. Otherwise it sets an AutoMoveTarget on the
 * master's data and waits for its OnComplite callback, which breaks on failure and starts the take
 * on success.
 */
using UnityEngine;
using RootMotion.FinalIK;

namespace TPC_Controller.DZInteractiveObject
{
    public class TakeInteraction : Interaction
    {
        #region Values
        private DataTPC masterData;

        private TakingTypes _takingType = TakingTypes.inRightHand;
        private ITaker objectTaker;

        private Transform _pivotHumanHand;
        private Transform _pivotTakeble;
        private Transform _transformTakingObject;

        private Vector3 _pivotTakebleDefPos;
        private Vector3 _pivotTakebleDefAng;
        #endregion

        #region Link
        /// <summary>
        /// A null taker passes a null master to the base constructor.
        /// </summary>
        public TakeInteraction(DataTPC masterData, TakingTypes takingType, ITaker masterObject, TakebleObject submissiveObject) : base((masterObject == null) ? null : masterObject.InteractiveObject, submissiveObject)
        {
            _takingType = takingType;
            this.masterData = masterData;
            objectTaker = masterObject;
        }
        #endregion

        #region GetSet
        public TakingTypes TakingType
        {
            get { return _takingType; }
        }
        #endregion
        

        #region BaseOverrides
        protected override void VirtualStart()
        {
            // Any interaction on the object other than this one, such as someone else's hold,
            // aborts the take.
            foreach (Interaction item in SubmissiveObject.ActiveInteractions)
            {
                if (item != this)
                {
                    Break();
                    return;
                }
            }

            foreach (Interaction item in MasterObject.ActiveInteractions)
            {
                if (item is TakeInteraction && item != this)
                {
                    Break();
                    return;
                }
                else if (item is HoldInteraction && item.SubmissiveObject == SubmissiveObject)
                {
                    (SubmissiveObject as TakebleObject).StartTakeInteraction(objectTaker, _takingType);                    
                    return;
                }
            }

            // Distance is measured on the plane perpendicular to the master's up axis. The last
            // AutoMoveTarget argument grows with it, so an object 4 units away horizontally gives
            // 2 + 4 / 2 = 4.
            Vector3 projectedVector = (SubmissiveObject as TakebleObject).ObjTransform.position - masterData.TransformTPC.position;
            projectedVector = Vector3.ProjectOnPlane(projectedVector, masterData.TransformTPC.up);
            Vector3 distVect = projectedVector;
            masterData.AutoMoveTarget = new AutoMoveTarget((SubmissiveObject as TakebleObject).ObjTransform, 0.8f, 0.2f, 1f, 2f + distVect.magnitude / 2);
            masterData.AutoMoveTarget.OnComplite += AutoMoveCompeted;
        }
        #endregion

        #region Allert
        private void AutoMoveCompeted(bool result)
        {
            if (!result)
            {
                Break();
                return;
            }
            (SubmissiveObject as TakebleObject).StartTakeInteraction(objectTaker, _takingType);
        }
        #endregion
    }
}
