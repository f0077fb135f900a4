/*
 * Counts a glory label up or down toward GameData's arena glory, following OnArenaGloryChanged
 * while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrentGloryShower : MonoBehaviour
{
    /// <summary>
    /// Static, so the shown value carries over between instances and enables; the very first one
    /// counts up from 0.
    /// </summary>
    private static int _currentGlory = 0;
    private int _targetGlory;

    private Text txt;

    private void OnEnable()
    {
        txt = GetComponent<Text>();
        txt.text = _currentGlory.ToString();

        _targetGlory = GameData.GetGameData().CurrentArenaGlory;

        GameData.OnArenaGloryChanged += SetGlory;
    }

    private void OnDisable()
    {
        GameData.OnArenaGloryChanged -= SetGlory;
    }

    void SetGlory(int old, int newValue)
    {
        _targetGlory = newValue;
    }

    private void FixedUpdate()
    {
        if (_currentGlory != _targetGlory)
        {
            var diff = _targetGlory - _currentGlory;
            // About 4% of the gap per tick at a 0.02 s step, so a gap of 1000 moves 40; once the
            // truncated step is 0 the rest is applied at once.
            var step = (int)(diff * Time.fixedDeltaTime * 2);
            if (step == 0)
                step = diff;

            _currentGlory += step;
            txt.text = _currentGlory.ToString();
        }
    }
}
