/*
 * One row of the data window, bound to a single ManagableData. Init, called right after
 * instantiation, chooses the widgets and the button action by mode. Properties get an input field
 * or a toggle matched to their type plus an update action, and methods get only an execute action.
 * Every frame the row refreshes the shown property value and destroys itself once its target
 * component is gone.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ManagableObjects
{
    public class ManagableDataUIItem : MonoBehaviour
    {
        [SerializeField] private Text _componentName;
        [SerializeField] private Text _propertyName;
        [SerializeField] private Text _currentValueText;
        [SerializeField] private Button _updateButton;
        [SerializeField] private InputField _inputField;
        [SerializeField] private Toggle _toggle;
        private ManagableData _managableData;

        /// <summary>
        /// Must run before the first Update, which reads _managableData; ManagableDataUI calls it
        /// in the same frame as Instantiate.
        /// </summary>
        public void Init(ManagableData obj)
        {
            _managableData = obj;
            _componentName.text = obj.TargetComponent.GetType().Name;
            switch (obj.DataMode)
            {
                case ManagableData.ManagableDataMode.Property:
                    InitPropertyInfo(obj);
                    break;
                case ManagableData.ManagableDataMode.Method:
                    InitMethodInfo(obj);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Relies on PropertyInfo having been resolved by ManagableData.Init. For a type other than
        /// the four listed, the widgets keep their prefab state, and ChangeField ignores that type
        /// anyway.
        /// </summary>
        private void InitPropertyInfo(ManagableData obj)
        {
            _propertyName.text = obj.FieldToUpdate;
            switch (obj.PropertyInfo.PropertyType.FullName)
            {
                case "System.Int32":
                    _inputField.gameObject.SetActive(true);
                    _inputField.characterValidation = InputField.CharacterValidation.Integer;
                    _toggle.gameObject.SetActive(false);
                    break;
                case "System.Single":
                    _inputField.gameObject.SetActive(true);
                    _inputField.characterValidation = InputField.CharacterValidation.Decimal;
                    _toggle.gameObject.SetActive(false);
                    break;
                case "System.String":
                    _inputField.gameObject.SetActive(true);
                    _inputField.characterValidation = InputField.CharacterValidation.None;
                    _toggle.gameObject.SetActive(false);
                    break;
                case "System.Boolean":
                    _inputField.gameObject.SetActive(false);
                    _toggle.gameObject.SetActive(true);
                    break;
            }

            // Listeners are added and never removed; each row is instantiated fresh and
            // initialized once, so its button ends up with one listener.
            _updateButton.onClick.AddListener(UpdateValue);
            _updateButton.GetComponentInChildren<Text>().text = "Обновить значение";
        }

        private void InitMethodInfo(ManagableData obj)
        {
            _propertyName.text = obj.MethodName;
            _updateButton.onClick.AddListener(ExecuteMethod);
            _updateButton.GetComponentInChildren<Text>().text = "Выполнить метод";
            _inputField.gameObject.SetActive(false);
            _toggle.gameObject.SetActive(false);
            // A method has no value to display, and Update returns early for this mode.
            _currentValueText.gameObject.SetActive(false);
        }

        /// <summary>
        /// A bool property reads the toggle, whose ToString gives "True" or "False", the form
        /// bool.Parse accepts. Every other type passes the raw input text on to ChangeField to
        /// parse.
        /// </summary>
        private void UpdateValue()
        {
            if (_managableData.PropertyInfo.PropertyType == typeof(bool))
                _managableData.ChangeField(_toggle.isOn.ToString());
            else
                _managableData.ChangeField(_inputField.text);
        }

        private void ExecuteMethod()
        {
            _managableData.ExecuteMethod();
        }

        private void Update()
        {
            // Unity's overloaded null check is true for a destroyed component, so the row removes
            // itself once its target is gone and never reads from it again.
            if (_managableData.TargetComponent == null)
            {
                Destroy(gameObject);
                return;
            }

            switch (_managableData.DataMode)
            {
                case ManagableData.ManagableDataMode.Property:
                    // Read every frame, so changes made elsewhere, such as by game code, appear
                    // without pressing anything.
                    _currentValueText.text = _managableData.GetValue().ToString();
                    break;
                case ManagableData.ManagableDataMode.Method:
                    return;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
