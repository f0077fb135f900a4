namespace TPC_Controller
{
    /// <summary>
    /// An action an ability offers to the character's handlers (AI jobs, UI); StartAction runs it.
    /// </summary>
    public abstract class TPCAbstractAction
    {
        private TPCActionTypes _actionType;

        protected TPCAbstractAction(TPCActionTypes actionType)
        {
            _actionType = actionType;
        }

        public TPCActionTypes ActionType
        {
            get { return _actionType; }
        }

        public abstract void StartAction(object args = null);
    }
}
