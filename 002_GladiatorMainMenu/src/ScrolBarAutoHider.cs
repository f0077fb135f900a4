/*
 * Fades a scrollbar's child images. Each value change resets the fade to 1, and Update lowers it
 * by elapsed time, taking the images from opaque to invisible in about one second.
 */
using DZ_RPG_Engine;
using UnityEngine;
using UnityEngine.UI;

public class ScrolBarAutoHider : MonoBehaviour {

    private Scrollbar _sBar;

    private float _currentLerp;

    private Image[] _images = new UnityEngine.UI.Image[0];

    void Start()
    {
        _images = GetComponentsInChildren<Image>();
        _currentLerp = 0;
        Update();
        // The listener is attached after half a second, so value changes before then don't reveal
        // the bar.
        Invoke("InitScroll", 0.5f);
    }

    void InitScroll()
    {
        _sBar = GetComponent<Scrollbar>();
        _sBar.onValueChanged.AddListener(OnValueChanged);
    }

    void Update()
    {
       
        // Stops once the fade drops below zero, leaving alpha at 0 until the next change.
        if (_currentLerp < 0)
            return;
        _currentLerp -= Time.deltaTime;
        var alpha = Mathf.Lerp(0, 1, _currentLerp);

        foreach(var image in _images)
            image.color = new Color(1,1,1, alpha);

            
    }

    void OnValueChanged(float val)
    {
        _currentLerp = 1;
    }
}
