namespace TPC_Controller
{
    /// <summary>
    /// An action handler driven by the player's input.
    /// </summary>
    public abstract class TPCActionUserHandlerAbstract : TPCActionHandlerAbstract
    {
        protected UserControllerData _data;

        public TPCActionUserHandlerAbstract(TPCAbstractAction action, UserControllerData data) : base(action)
        {
            _data = data;
        }
    }
}
