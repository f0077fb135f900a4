/*
 * Value holder that reads and writes either a local serialized value or a shared variable asset,
 * chosen by the useLocal flag. Value, SetValue and ToString all branch on that flag, and the
 * implicit conversion lets a reference stand in where the plain value is expected.
 */
using UnityEngine;

namespace PeldaTia.Framework.Data.Variables
{
    [System.Serializable]
    public abstract class ReferenceBlueprint
    {
        [SerializeField]
        protected bool useLocal;
    }

    [System.Serializable]
    public abstract class ReferenceBlueprint<TVariable, TVariableBlueprint> : ReferenceBlueprint
        where TVariableBlueprint : VariableBlueprint<TVariable>
    {
        [SerializeField]
        protected TVariable localVariable;
        [SerializeField]
        protected TVariableBlueprint dataVariable;

        public TVariable Value
        {
            get
            {
                if(useLocal)
                {
                    return localVariable;
                }
                else
                {
                    // Returns the variable's runtime value, not its initial one.
                    return dataVariable.RuntimeValue;
                }
            }
        }

        public void SetValue(TVariable value )
        {
            if (useLocal)
            {
                localVariable = value;
            }
            else
            {
                // Goes through the variable's SetValue, which writes the runtime value or the
                // initial value depending on its persistence and play mode.
                dataVariable.SetValue(value);
            }
        }

        public virtual TVariable ApplyChanges(TVariable value)
        {
            return default(TVariable);
        }

        public override string ToString()
        {
            if (useLocal)
            {
                return localVariable.ToString();
            }
            else if(dataVariable != null)
            {
                return dataVariable.RuntimeValue.ToString();
            }

            // Reached only when the reference is not local and no variable is assigned; gives the
            // type's full name.
            return base.ToString();
        }

        public static implicit operator TVariable(ReferenceBlueprint<TVariable, TVariableBlueprint> reference)
        {
            return reference.Value;
        }
    }
}
