/*
 * Serializable blueprint holding a CompareStates mode together with two float operands.
 */
using System;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class FloatCompareProperty : TupleTrioBlueprint<CompareStates, float, float>
    {
        public FloatCompareProperty(CompareStates state, float a, float b) :
            base(state, a, b)
        {
        }
    }
}
