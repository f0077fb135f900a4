/*
 * Switches between shop tab windows, instantiating one prefab at a time under _windowPanel. The
 * selected index is static, so it survives this component being destroyed, and it is stored in
 * PlayerPrefs under LastShopTab. Changing the index notifies listeners with the previous and new
 * index before the old window is destroyed.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ShopV2TabPanel : MonoBehaviour {

    [SerializeField] private RectTransform[] _windowsPrefubs = new RectTransform[0];
    [SerializeField] private RectTransform _windowPanel;
    private RectTransform _currentWindowInst;
    
    private static int _currentWindowIndex = -1;
    public int CurrentWindowIndex {
        get { return _currentWindowIndex; }
        set {
            if (_currentWindowIndex == value)
                return;
            LoadTargetPanel(value);
            // LoadTargetPanel has already updated the field, so this saves the new index.
            Save(_currentWindowIndex);
        }
    }

    public static System.Action<int, int> OnActiveWindowChangedPrevAndCurrent;

    private void Start()
    {
        // The index is -1 only before any panel has loaded; later instances take the else branch
        // and reload the index left by OnDestroy.
        if (CurrentWindowIndex < 0)
        {
            CurrentWindowIndex = PlayerPrefs.GetInt("LastShopTab", 0);
        }
        else
        {
            LoadTargetPanel(_currentWindowIndex);
        }
    }

    private void LoadTargetPanel(int targetPanel)
    {
        if (OnActiveWindowChangedPrevAndCurrent != null)
        {
            OnActiveWindowChangedPrevAndCurrent(_currentWindowIndex, targetPanel);
        }
        _currentWindowIndex = targetPanel;
        if (_currentWindowInst != null)
            Destroy(_currentWindowInst.gameObject);
        // An out-of-range index still updates the field and fires the event, but no window is
        // created.
        if (_currentWindowIndex >= 0 && _currentWindowIndex < _windowsPrefubs.Length)
            _currentWindowInst = Instantiate(_windowsPrefubs[_currentWindowIndex], _windowPanel);
    }

    private void OnDestroy()
    {
        _currentWindowIndex = PlayerPrefs.GetInt("LastShopTab", 0);
    }

    private void Update()
    {
    }

    public static void SetPanelIndex(int index)
    {
        var inst = FindObjectOfType<ShopV2TabPanel>();
        if (inst != null)
            inst.CurrentWindowIndex = index;
        else
        {
            _currentWindowIndex = index;
            Save(index);
        }
    }

    private static void Save(int index)
    {
        // Tab 5 is never remembered; it is stored as tab 0.
        if (index == 5)
            PlayerPrefs.SetInt("LastShopTab", 0);
        else
            PlayerPrefs.SetInt("LastShopTab", index);
    }
}
