/*
 * Marks a GameObject as editable through its list of ManagableData. Awake resolves each entry,
 * while Start and OnDestroy announce the object through static events that ManagableObjectsManager
 * uses to keep its list current.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ManagableObjects
{
    public class ManagableObject : MonoBehaviour
    {
        public static event Action<ManagableObject> OnStartObject;
        public static event Action<ManagableObject> OnDestroyObject;

        public List<ManagableData> ManagableDatas = new List<ManagableData>();

        private void Awake()
        {
            foreach (var managableData in ManagableDatas)
            {
                managableData.Init();
            }
        }

        private void Start()
        {
            if (OnStartObject != null)
                OnStartObject(this);
        }

        private void OnDestroy()
        {
            if (OnDestroyObject != null)
                OnDestroyObject(this);
        }

        /// <summary>
        /// Writes a log line; it can serve as a Method-mode target whose MethodName is
        /// "TestMethod".
        /// </summary>
        public void TestMethod()
        {
            Debug.Log("Test Method");
        }
    }
}
