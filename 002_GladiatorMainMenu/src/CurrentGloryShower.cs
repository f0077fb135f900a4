using UnityEngine;
using UnityEngine.UI;

public class CurrentGloryShower : MonoBehaviour
{
    private static int _currentGold = 0;
    private int _targetGold;

    private Text txt;

    private void OnEnable()
    {
        txt = GetComponent<Text>();
        txt.text = _currentGold.ToString();

        _targetGold = GameData.GetGameData().CurrentArenaGlory;

        GameData.OnArenaGloryChanged += SetGold;
    }

    private void OnDisable()
    {
        GameData.OnArenaGloryChanged -= SetGold;
    }

    void SetGold(int old, int newValue)
    {
        _targetGold = newValue;
    }

    private void FixedUpdate()
    {
        if (_currentGold != _targetGold)
        {
            var diff = _targetGold - _currentGold;
            var step = (int)(diff * Time.fixedDeltaTime * 2);
            if (step == 0)
                step = diff;

            _currentGold += step;
            txt.text = _currentGold.ToString();
        }
    }
}
