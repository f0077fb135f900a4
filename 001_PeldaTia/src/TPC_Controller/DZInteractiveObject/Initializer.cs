/*
 * Keeps the list of live interactive objects that InteractiveObjectUpdater ticks, fed by
 * InteractiveObject's static created and destroyed events.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TPC_Controller.DZInteractiveObject
{
    class Initializer
    {
        static bool _initCompleted = false;

        public static List<InteractiveObject> _allObjects = new List<InteractiveObject>();

        private static GameObject _updater = null;

        /// <summary>
        /// Subscribes only on the first call. InteractiveObject's constructor calls this before
        /// raising the created event, so the first object is recorded too.
        /// </summary>
        public static void Init()
        {
            if(_initCompleted) { return; }

            _initCompleted = true;

            InteractiveObject.OnInteractiveObjectCreated += OnInteractiveObjectCreated;
            InteractiveObject.OnInteractiveObjectDestroyed += OnInteractiveObjectDestroy;
        }

        static void OnInteractiveObjectCreated(InteractiveObject intrObj)
        {
            // The updater GameObject is created with the first object. It is created again if it
            // has been destroyed, since Unity's null check is then true.
            if(_updater == null)
            {
                _updater = new GameObject("InteractiveObjectUpdater");
                _updater.AddComponent<InteractiveObjectUpdater>();
            }
            _allObjects.Add(intrObj);
        }

        private static void OnInteractiveObjectDestroy(InteractiveObject intrObj)
        {
            _allObjects.Remove(intrObj);
        }
    }
}
