/*
 * Tab button for the V2 shop: releasing the pointer on it asks the parent ShopV2TabPanel to switch
 * to Index, and each change event from the panel sets its sprite to active or passive.
 */
using EventSystems = UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;

public class ShopV2TabBtn : MonoBehaviour, EventSystems.IPointerUpHandler {

    public int Index;

    [SerializeField] private Sprite _activeSprite;
    [SerializeField] private Sprite _passiveSprite;

    private Image _img;


    private void Awake() {
        // The handler is subscribed in Awake and removed in OnDestroy, so disabled tabs still
        // update their sprite.
        ShopV2TabPanel.OnActiveWindowChangedPrevAndCurrent += OnWindowChanged;
        _img = GetComponent<Image>();
    }

    private void Update()
    {
    }

    private void OnDestroy() {
        ShopV2TabPanel.OnActiveWindowChangedPrevAndCurrent -= OnWindowChanged;
    }

    public void OnPointerUp(EventSystems.PointerEventData eventData)
    {
        GetComponentInParent<ShopV2TabPanel>().CurrentWindowIndex = Index;
    }

    private void OnWindowChanged(int prevWindow, int currentWindow)
    {
        if (currentWindow == Index)
            _img.sprite = _activeSprite;
        else
            _img.sprite = _passiveSprite;
    }
}
