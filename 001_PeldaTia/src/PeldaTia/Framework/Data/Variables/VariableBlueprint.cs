/*
 * Shared value assets with an initial and a runtime value. Unless persistent, enabling the asset
 * during play copies the initial value into the runtime one. SetValue converts any object to the
 * variable's type and writes whichever of the two values the current mode uses.
 */
using UnityEngine;

namespace PeldaTia.Framework.Data.Variables
{
    public abstract class VariableBlueprint : ScriptableObject
    {
        [SerializeField]
        [Multiline]
        protected string developerNotes;

        public abstract void SetValue(object obj);
    }

    [System.Serializable]
    public abstract class VariableBlueprint<TVariable> : VariableBlueprint
    {
        [SerializeField]
        protected bool persistent;
        [SerializeField]
        protected TVariable initialValue;
        [SerializeField]
        protected TVariable runtimeValue;

        public TVariable InitialValue
        {
            get { return initialValue; }
        }
        public TVariable RuntimeValue
        {
            get
            {
                return runtimeValue;
            }
            set
            {
                runtimeValue = value;
            }
        }

        private void OnEnable()
        {
            // Non-persistent variables restart from the initial value each time they are enabled
            // while playing.
            if (!persistent && Application.isPlaying)
            {
                runtimeValue = initialValue;
            }
        }

        public override void SetValue(object obj)
        {
            // A null argument leaves both values unchanged.
            if (obj != null)
            {
                // Convert.ChangeType needs a convertible source: passing "5" to an int variable
                // stores 5, while an unconvertible object throws.
                TVariable value = (TVariable)System.Convert.ChangeType(obj, typeof(TVariable));

                if(persistent || Application.isPlaying)
                {
                    runtimeValue = value;
                }
                else
                {
                    // Only non-persistent variables edited outside play mode land here.
                    initialValue = value;
                }
            }
        }

        public virtual TVariable ApplyChanges(TVariable value)
        {
            return default(TVariable);
        }

        public virtual TVariable ApplyChanges(VariableBlueprint<TVariable> value)
        {
            return default(TVariable);
        }

        public override string ToString()
        {
            return runtimeValue.ToString();
        }

        public static implicit operator TVariable(VariableBlueprint<TVariable> variable)
        {
            return variable.runtimeValue;
        }
    }
}
