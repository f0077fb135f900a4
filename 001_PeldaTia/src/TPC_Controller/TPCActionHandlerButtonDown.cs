/*
 * Starts the bound action only on the frame when the named CrossPlatformInputManager button goes
 * down, not while it is held.
 */
using UnityStandardAssets.CrossPlatformInput;

namespace TPC_Controller
{
	public class TPCActionHandlerButtonDown : TPCActionUserHandlerAbstract
	{
		private string _buttonName = string.Empty;

		public TPCActionHandlerButtonDown(TPCAbstractAction action, UserControllerData data, string buttonName)
			: base(action, data)
		{
			_buttonName = buttonName;
		}

		public override void Update(float deltaTime)
		{
			if (CrossPlatformInputManager.GetButtonDown(_buttonName))
			{
				Action.StartAction(null);
			}
		}
	}
}
