/*
 * Holds one action and starts it with a null argument on every Update. Subclasses override Update
 * to add a trigger condition, and Break does nothing here.
 */
using UnityStandardAssets.CrossPlatformInput;

namespace TPC_Controller
{
	public abstract class TPCActionHandlerAbstract
	{
		private TPCAbstractAction _action;

		public TPCAbstractAction Action
		{
			get
			{
				return _action;
			}
		}

		public TPCActionHandlerAbstract(TPCAbstractAction action)
		{
			_action = action;
		}

		public virtual void Update(float deltaTime)
		{
			Action.StartAction(null);
		}

		public virtual void Break()
		{
		}
	}
}
