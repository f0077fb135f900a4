/*
 * Measures the frame rate while it is enabled: the average since it was enabled and the lowest rate
 * of any whole second. Availible turns true after the first whole second.
 */
using UnityEngine;

public class FpsWatcher : MonoBehaviour
{
    public static bool Availible { get; private set; }
    public static float SecondMinFps { get; private set; }
    public static float AverageFps { get; private set; }

    private float _time;
    private int _frames;
    private float _secondTime;
    private int _secondFrames;

    private void OnEnable()
    {
        Availible = false;
        SecondMinFps = float.MaxValue;
        _time = _secondTime = 0;
        _frames = _secondFrames = 0;
    }

    private void OnDisable()
    {
        Availible = false;
    }

    private void Update()
    {
        _time += Time.unscaledDeltaTime;
        _secondTime += Time.unscaledDeltaTime;
        _frames++;
        _secondFrames++;
        AverageFps = _frames / _time;

        if (_secondTime >= 1f)
        {
            SecondMinFps = Mathf.Min(SecondMinFps, _secondFrames / _secondTime);
            _secondTime = 0;
            _secondFrames = 0;
            Availible = true;
        }
    }
}
