/*
 * Ties an InteractiveObject's lifetime to this component: when Unity destroys the component,
 * OnDestroy calls Destroy on IntrObject, which has to be assigned before then.
 */
using UnityEngine;

namespace TPC_Controller.DZInteractiveObject
{
    public class InteractiveObjectDestroyer : MonoBehaviour
    {
        #region Values
        private InteractiveObject _intrObject;
        #endregion

        #region GetSet
        public InteractiveObject IntrObject
        {
            get
            {
                return _intrObject;
            }

            set
            {
                _intrObject = value;
            }
        }
        #endregion

        #region BaseOverrides
        private void OnDestroy()
        {
            _intrObject.Destroy();
        }
        #endregion
    }
}
