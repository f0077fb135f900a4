/*
 * Slides a UI panel horizontally by the camera's change in yaw on each physics step, clamped to
 * the range xMin to xMax.
 */
using UnityEngine;

public class PanelMoverByCamera : MonoBehaviour {

    private Camera _cam;
    private RectTransform _panel;

    private float _camPrevAngle;
    private Vector3 _prevCameraForward = Vector3.zero;

    public float xMin = -1000;
    public float xMax = 1000;

    private void Start()
    {
        _cam = FindObjectOfType<Camera>();
        _panel = GetComponent<RectTransform>();

        if (_cam == null || _panel == null)
            return;

        _camPrevAngle = _cam.transform.eulerAngles.y;
        _prevCameraForward = _cam.transform.forward;
    }

    private void FixedUpdate()
    {
        if (_cam == null || _panel == null)
            return;

        // This is the signed shortest difference in degrees, applied as one anchored unit per
        // degree. For example, yaw going from 350 to 10 gives +20, not -340, so the panel moves 20
        // to the right.
        float camAngleCorrection = Mathf.DeltaAngle(_camPrevAngle, _cam.transform.eulerAngles.y);
        _camPrevAngle = _cam.transform.eulerAngles.y;
        _prevCameraForward = _cam.transform.forward;


        _panel.anchoredPosition += Vector2.right * camAngleCorrection;
        _panel.anchoredPosition = new Vector2(Mathf.Clamp(_panel.anchoredPosition.x, xMin, xMax),
            _panel.anchoredPosition.y);
    }
}
