/*
 * A clickable row naming one ManagableObject: UpdateItem binds the object, and a click asks the
 * nearest ManagableDataUI above it in the hierarchy to open that object's data window.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ManagableObjects
{
    public class ManagableObjectUIItem : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] private Text _gameObjectName;
        private ManagableObject _managableObject;

        private void Start()
        {
        }

        public void UpdateItem(ManagableObject managableObject)
        {
            _managableObject = managableObject;
            _gameObjectName.text = managableObject.name;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            GetComponentInParent<ManagableDataUI>().OpenManagableObjectWindow(_managableObject);
        }
    }
}
