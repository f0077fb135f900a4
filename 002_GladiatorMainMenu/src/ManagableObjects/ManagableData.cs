/*
 * Describes one editable target: a component plus either a property name or a method name. Init
 * resolves that name with reflection into PropertyInfo or MethodToExecute. After that, ChangeField
 * parses text into the property, GetValue reads it back, and ExecuteMethod calls the method with
 * no arguments. ManagableObject calls Init in its Awake, so the resolved members are ready before
 * the UI uses them.
 */
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

namespace ManagableObjects
{
    [Serializable]
    public class ManagableData : ICloneable
    {
        public enum ManagableDataMode
        {
            Property,
            Method
        }

        public Component TargetComponent;
        public string FieldToUpdate;
        public PropertyInfo PropertyInfo;
        public string MethodName;
        public MethodInfo MethodToExecute;

        public ManagableDataMode DataMode;

        /// <summary>
        /// Only int, float, string and bool properties are handled; a property of any other type is
        /// left unchanged. A comma is accepted as the decimal separator, so "1,5" becomes 1.5 in
        /// any culture. int.Parse and bool.Parse throw on text they cannot read, and bool expects
        /// "True" or "False".
        /// </summary>
        public void ChangeField(string value)
        {
            if (PropertyInfo != null)
                switch (PropertyInfo.PropertyType.FullName)
                {
                    case "System.Int32":
                        PropertyInfo.SetValue(TargetComponent, int.Parse(value), null);
                        break;
                    case "System.Single":
                        PropertyInfo.SetValue(TargetComponent, float.Parse(value.Replace(',', '.'), CultureInfo.InvariantCulture), null);
                        break;
                    case "System.String":
                        PropertyInfo.SetValue(TargetComponent, value, null);
                        break;
                    case "System.Boolean":
                        PropertyInfo.SetValue(TargetComponent, bool.Parse(value), null);
                        break;
                }
        }

        public void ExecuteMethod()
        {
            MethodToExecute.Invoke(TargetComponent, null);
        }

        public void Init()
        {
            switch (DataMode)
            {
                case ManagableDataMode.Property:
                    // GetProperty and GetMethod find public members by exact name and return null
                    // when none match.
                    PropertyInfo = TargetComponent.GetType().GetProperty(FieldToUpdate);
                    break;
                case ManagableDataMode.Method:
                    MethodToExecute = TargetComponent.GetType().GetMethod(MethodName);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public object GetValue()
        {
            var currentValue = PropertyInfo.GetValue(TargetComponent, null);
            return currentValue;
        }

        /// <summary>
        /// Shallow copy: the clone shares the same component and the same reflection objects as the
        /// source.
        /// </summary>
        public object Clone()
        {
            var result = new ManagableData()
            {
                DataMode = DataMode,
                FieldToUpdate = FieldToUpdate,
                MethodName = MethodName,
                MethodToExecute = MethodToExecute,
                PropertyInfo = PropertyInfo,
                TargetComponent = TargetComponent
            };
            return result;
        }
    }
}
