/*
 * Keeps the list of live ManagableObjects that ManagableDataUI displays. Start collects the
 * objects already present, then follows the static start and destroy events for objects that
 * appear or disappear later.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ManagableObjects
{
    public class ManagableObjectsManager : MonoBehaviour
    {
        public List<ManagableObject> Objects = new List<ManagableObject>();

        private void Start()
        {
            // Objects whose Start ran before this one are caught by the scan; objects that start
            // later arrive through the event instead.
            Objects.AddRange(FindObjectsOfType<ManagableObject>());
            ManagableObject.OnStartObject += ManagableObjectOnStartObject;
            ManagableObject.OnDestroyObject += ManagableObjectOnDestroyObject;
        }

        private void OnDestroy()
        {
            ManagableObject.OnStartObject -= ManagableObjectOnStartObject;
            ManagableObject.OnDestroyObject -= ManagableObjectOnDestroyObject;
        }

        private void ManagableObjectOnDestroyObject(ManagableObject managableObject)
        {
            Objects.Remove(managableObject);
        }

        private void ManagableObjectOnStartObject(ManagableObject managableObject)
        {
            // Stops an object that was found by the scan and then raised its own start event from
            // being listed twice.
            if (!Objects.Contains(managableObject))
                Objects.Add(managableObject);
        }
    }
}
