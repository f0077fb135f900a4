/*
 * Drives a debug panel that lists every ManagableObject the ManagableObjectsManager knows about
 * and, for a chosen object, shows one row per ManagableData. While the main panel is visible,
 * Update mirrors the manager's Objects list into object rows. Clicking a row opens the data
 * window, which is rebuilt from scratch each time. The open and close methods swap the panel with
 * its open button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ManagableObjects
{
    public class ManagableDataUI : MonoBehaviour
    {
        [SerializeField] private GameObject _mainPanel;
        [SerializeField] private Button _openButton;
        [SerializeField] private ManagableObjectUIItem _objectPrefab;
        [SerializeField] private ManagableDataUIItem _dataPrefab;
        [SerializeField] private RectTransform _objectsConatainer;
        [SerializeField] private RectTransform _datasContainer;
        [SerializeField] private RectTransform _managableObjectWindow;
        private readonly List<ManagableObjectUIItem> _objectItems = new List<ManagableObjectUIItem>();
        private readonly List<ManagableDataUIItem> _dataItems = new List<ManagableDataUIItem>();

        private ManagableObjectsManager _manager;

        private void Awake()
        {
            // Looked up once; if no manager exists, Update does nothing.
            _manager = FindObjectOfType<ManagableObjectsManager>();
        }

        public void CloseDataButton_OnClick()
        {
            foreach (var item in _dataItems)
            {
                // A row may already be gone, because each data row destroys itself once its target
                // component is destroyed.
                if (item != null)
                    Destroy(item.gameObject);
            }

            _dataItems.Clear();

            _managableObjectWindow.gameObject.SetActive(false);
        }

        public void CloseButton_OnClick()
        {
            _mainPanel.SetActive(false);
            _openButton.gameObject.SetActive(true);
        }

        private void Update()
        {
            if (_manager && _mainPanel.activeInHierarchy)
            {
                // Rows are reused by index, so row i always shows Objects[i]; a new row is created
                // only when the list has outgrown the existing rows.
                for (var i = 0; i < _manager.Objects.Count; i++)
                {
                    if (_objectItems.Count < i + 1)
                    {
                        var result = Instantiate(_objectPrefab, _objectsConatainer);
                        result.UpdateItem(_manager.Objects[i]);
                        _objectItems.Add(result);
                    }
                    else
                    {
                        _objectItems[i].UpdateItem(_manager.Objects[i]);
                    }
                }

                // Removes at most one surplus row per frame, so a list that shrinks by three is
                // matched after three frames.
                if (_objectItems.Count > _manager.Objects.Count)
                {
                    var objItem = _objectItems[_objectItems.Count - 1];
                    _objectItems.RemoveAt(_objectItems.Count - 1);
                    Destroy(objItem.gameObject);
                }
            }
        }

        public void OpenMainPanel()
        {
            _mainPanel.SetActive(true);
            _openButton.gameObject.SetActive(false);
        }

        public void OpenManagableObjectWindow(ManagableObject obj)
        {
            // Clears the rows of any previously opened object first, so rows from different
            // objects never pile up.
            CloseDataButton_OnClick();
            _managableObjectWindow.gameObject.SetActive(true);

            foreach (var managableData in obj.ManagableDatas)
            {
                var result = Instantiate(_dataPrefab, _datasContainer);
                result.Init(managableData);
                _dataItems.Add(result);
            }
        }
    }
}
