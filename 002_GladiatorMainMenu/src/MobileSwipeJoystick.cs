/*
 * Turns a drag on a UI area into virtual joystick axes. Pointer down records the press position.
 * Each drag measures the offset from it, clamps it to half the rect's width and scales it to the
 * range -1 to 1 for the horizontal and vertical CrossPlatformInput axes and the OnDragJoystick
 * event. Releasing sends zero. The axes are registered on enable, replacing any existing axes with
 * the same names, and removed on disable.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;

public class MobileSwipeJoystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    [Serializable]
    public class EventDataJoystick : UnityEngine.Events.UnityEvent<Vector2> { }
    
    public enum AxisOption
    {
        Both,
        OnlyHorizontal,
        OnlyVertical
    }
    public AxisOption AxesToUse = AxisOption.Both;
    private bool _useX;
    private bool _useY;

    private CrossPlatformInputManager.VirtualAxis _horizontalVirtualAxis;
    private CrossPlatformInputManager.VirtualAxis _verticalVirtualAxis;
    public string HorizontalAxisName = "Horizontal";
    public string VerticalAxisName = "Vertical";
    /// <summary>
    /// The last scaled offset. Its x has the opposite sign of the horizontal axis value, and z is
    /// always 0.
    /// </summary>
    public Vector3 Delta;

    public EventDataJoystick OnDragJoystick;
		
    private RectTransform _rectTransform;
    private Vector2 _startPos;
		
    private void OnEnable()
    {
        CreateVirtualAxes();
    }

    private void Start()
    {
        // Set in Start, after the first OnEnable, which only registers axes and does not need the
        // rect.
        _rectTransform = (RectTransform) transform;
    }

    private void UpdateVirtualAxes(Vector2 value)
    {
        // Example with width 200 and a clamped drag of (60, 80): the incoming value is (-60, -80),
        // flipping y gives (-60, 80), and dividing by 100 gives a Delta of (-0.6, 0.8). The
        // horizontal axis then reads 0.6 and the vertical axis reads 0.8.
        Delta = value;
        Delta.y = -Delta.y;
        Delta /= _rectTransform.rect.width / 2;

        if (_useX)
        {
            _horizontalVirtualAxis.Update(-Delta.x);
        }

        if (_useY)
        {
            _verticalVirtualAxis.Update(Delta.y);
        }

        OnDragJoystick.Invoke(Delta);
    }

    private void CreateVirtualAxes()
    {     
        if (CrossPlatformInputManager.AxisExists(HorizontalAxisName))
            CrossPlatformInputManager.UnRegisterVirtualAxis(HorizontalAxisName);
        if (CrossPlatformInputManager.AxisExists(VerticalAxisName))
            CrossPlatformInputManager.UnRegisterVirtualAxis(VerticalAxisName);

        // set axes to use
        _useX = (AxesToUse == AxisOption.Both || AxesToUse == AxisOption.OnlyHorizontal);
        _useY = (AxesToUse == AxisOption.Both || AxesToUse == AxisOption.OnlyVertical);

        // create new axes based on axes to use
        if (_useX)
        {
            _horizontalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(HorizontalAxisName);
            CrossPlatformInputManager.RegisterVirtualAxis(_horizontalVirtualAxis);
        }
        
        if (_useY)
        {
            _verticalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(VerticalAxisName);
            CrossPlatformInputManager.RegisterVirtualAxis(_verticalVirtualAxis);
        }
    }

    public void OnDrag(PointerEventData data)
    {
        var output = data.position - _startPos;
        var maxDelta = _rectTransform.rect.width / 2;

        if (output.magnitude > maxDelta)
        {
            // Clamping keeps the direction. A width of 200 allows 100, so a drag of (300, 400)
            // with magnitude 500 becomes (60, 80).
            output = output.normalized * maxDelta;
        }

        UpdateVirtualAxes(-output);
    }

    public void OnPointerUp(PointerEventData data)
    {
        UpdateVirtualAxes(Vector3.zero);
    }
        
    public void OnPointerDown(PointerEventData data)
    {
        _startPos = data.pressPosition;
    }
    
    private void OnDisable()
    {
        // remove the joysticks from the cross platform input
        if (_useX)
        {
            _horizontalVirtualAxis.Remove();
        }
        if (_useY)
        {
            _verticalVirtualAxis.Remove();
        }
    }
}
