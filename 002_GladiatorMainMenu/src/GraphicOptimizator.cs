/*
 * While enabled, lowers rendering cost. It sets the target frame rate to 60 and deactivates scene
 * objects found by name. It removes shadows from the first directional light found. On the first
 * camera found, it can disable rendering or switch the clear flags to solid color. OnEnable
 * captures every value it changes and OnDisable puts each one back, so the two must stay paired.
 */
using System.Collections.Generic;
using UnityEngine;

public class GraphicOptimizator : MonoBehaviour
{

    Camera _camera;
    Light _dirLight;


    [SerializeField]
    bool _disableRender = true;
    [SerializeField]
    bool _disableSkyBox = true;
    [SerializeField]
    bool _disableShadows = true;
    [SerializeField]
    string [] _hideObjects = new string[0];

    List<GameObject> _hidedObjects = new List<GameObject>();

    int _prevFrameRate = -1;
    LightShadows _prevShadows;
    CameraClearFlags _prevClearFlags;

    void OnEnable()
    {
        _prevFrameRate = Application.targetFrameRate;
        Application.targetFrameRate = 60;


        foreach (var nameObject in _hideObjects)
        {
            var obj = GameObject.Find(nameObject);
            // Only objects active at this moment are recorded, so OnDisable reactivates just what
            // this component hid.
            if (obj != null && obj.activeSelf)
            {
                _hidedObjects.Add(obj);
                obj.SetActive(false);
            }
        }

        _camera = FindObjectOfType<Camera>();

        foreach (var l in FindObjectsOfType<Light>())
            if (l.type == LightType.Directional)
            {
                _dirLight = l;
                break;
            }

        if (_dirLight != null && _disableShadows)
        {
            _prevShadows = _dirLight.shadows;
            _dirLight.shadows = LightShadows.None;
        }

        // Without a camera the light and object changes still apply; only the camera settings are
        // skipped.
        if (_camera == null)
            return;

        if (_disableRender)
            _camera.enabled = false;

        if (_disableSkyBox)
        {
            _prevClearFlags = _camera.clearFlags;
            _camera.clearFlags = CameraClearFlags.SolidColor;
        }
    }

    void OnDisable()
    {
        Application.targetFrameRate = _prevFrameRate;

        foreach (var obj in _hidedObjects)
        {
            if (obj != null)
                obj.SetActive(true);
        }
        _hidedObjects.Clear();

        if(_dirLight != null && _disableShadows)
            _dirLight.shadows = _prevShadows;
        if (_camera == null)
            return;

        if (_disableRender)
            _camera.enabled = true;

        if (_disableSkyBox)
            _camera.clearFlags = _prevClearFlags;
    }
}
