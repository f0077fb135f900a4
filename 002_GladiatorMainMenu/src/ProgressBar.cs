/*
 * Drives a segmented bar built from the child Image components, switching each segment between the
 * first child's sprite (on) and the last child's sprite (off). In marquee mode a repeating timer
 * moves a lit window along the segments. Otherwise Update lights a number of segments proportional
 * to Progress.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour
{
    private const int _marqueeLength = 4;
    private const float _marqueeTimeout = 0.1f;

    public bool Marquee = false;
    public float Progress = 0;

    private Image[] _images;
    private Sprite _spriteOn;
    private Sprite _spriteOff;
    private int _currentProgress = -1;
    private int _marqueePosition = 100;

    void Start()
    {
        _images = GetComponentsInChildren<Image>();
        _spriteOn = _images[0].sprite;
        _spriteOff = _images[_images.Length - 1].sprite;
        foreach (Image image in _images)
            image.sprite = _spriteOff;

        // Starts at once and fires every 0.1 s. TickMarquee returns early unless Marquee is set.
        InvokeRepeating("TickMarquee", 0, _marqueeTimeout);
    }

    // Update is called once per frame
    void Update()
    {
        if (!Marquee)
        {
        	
            UpdateNotMarquee();
        }
    }

    private void TickMarquee()
    {
        if (!Marquee)
            return;

        _marqueePosition++;
        for (int i = 0; i < _images.Length; i++)
        {
            // While the position is at least the index, C# % yields -(n-1)..0, and adding n maps
            // it to 1..n, so four segments are lit. With 10 images, position 101 lights 2–5 and
            // position 102 lights 3–6.
            bool isOn = ((i - _marqueePosition) % _images.Length + _images.Length <= _marqueeLength);
            _images[i].sprite = isOn ? _spriteOn : _spriteOff;
        }
    }

    private void UpdateNotMarquee()
    {
        // Progress 0.45 with 10 images gives 4. The clamp to 0..9 means the last segment is never
        // lit here.
        int newProgress = (int)(Progress * _images.Length);

        newProgress = Mathf.Clamp(newProgress, 0, _images.Length - 1);
        if (newProgress == _currentProgress)
            return;

        // Ignores any decrease except a drop to 0, so the bar only grows until it is reset to
        // empty.
        if (newProgress > 0 && newProgress <= _currentProgress)
            return;

        for (int i = 0; i < _images.Length; i++)
        {
            _images[i].sprite = i < newProgress ? _spriteOn : _spriteOff;
        }

        _currentProgress = newProgress;
    }
}
