using TPC_Controller.DZInteractiveObject;
using UnityEngine;

namespace TPC_Controller
{
    /// <summary>
    /// The player's character for whoever needs it (HUD, camera, dialogs); UserController sets it.
    /// </summary>
    public static class TPCStaticActionListner
    {
        public static Human TPCHuman { get; set; }

        public static Transform TPCTransform
        {
            get { return TPCHuman != null ? TPCHuman.ObjTransform : null; }
        }
    }
}
