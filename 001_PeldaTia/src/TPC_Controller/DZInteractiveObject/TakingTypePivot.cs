/*
 * Marks a transform as the pivot for one taking type, right hand by default, set in the inspector
 * and read through TakeType.
 */
using UnityEngine;

namespace TPC_Controller.DZInteractiveObject
{
    public class TakingTypePivot : MonoBehaviour
    {
        #region Values
        [SerializeField]
        private TakingTypes _takeType = TakingTypes.inRightHand;
        #endregion

        #region GetSet
        public TakingTypes TakeType { get { return _takeType; } }
        #endregion
    }
}
