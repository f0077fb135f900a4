/*
 * Static damage and block callbacks, each passing damage parameters with an interactive object.
 */
using System;
using TPC_Controller.DZInteractiveObject;

namespace TPC_Controller
{
    public class TPCGlobalEventSystem
    {
        public static Action<DamageParameters, InteractiveObject> OnDamage;
        public static Action<DamageParameters, InteractiveObject> OnBlock;
    }
}
