/*
 * Animates every registered gold label toward GameData's current gold, playing a sound on each
 * OnGoldChanged and pausing while the static Frozen flag is set.
 */
using System.Collections.Generic;
using GG_Audio;
using UnityEngine;
using UnityEngine.UI;

public class CurrentGoldShower : MonoBehaviour
{
    /// <summary>
    /// -1 marks that no value has been read yet, so the first enabled label starts at the real gold
    /// and does not count up from zero.
    /// </summary>
    private static int _currentGold = -1;

    public static bool Frozen;
    private int _targetGold;
    /// <summary>
    /// Shared by all instances so every label shows the same animated value.
    /// </summary>
    private static List<Text> _textes = new List<Text>();

    private void OnEnable()
    {
        _textes.Add(GetComponent<Text>());

        if (_currentGold < 0)
        {
            _currentGold = GameData.GetGameData().CurrentGold;
        }

        UpdateTextFields(_currentGold);

        _targetGold = GameData.GetGameData().CurrentGold;

        GameData.OnGoldChanged += SetGold;
    }

    private void OnDisable()
    {
        GameData.OnGoldChanged -= SetGold;
        _textes.Remove(GetComponent<Text>());
    }

    void SetGold(int gold)
    {
        AudioEffectAsset.Inst.Play(AudioEffectsTypes.goldChanged);
        _targetGold = gold;
    }

    private void FixedUpdate()
    {
        if (_currentGold != _targetGold
            && !Frozen)
        {
            var diff = _targetGold - _currentGold;
            // Same easing as the glory label: twice the gap per second, with the remainder applied
            // once the truncated step reaches 0.
            var step = (int)(diff * Time.fixedDeltaTime * 2);
            if (step == 0)
                step = diff;

            _currentGold += step;
            UpdateTextFields(_currentGold);
        }
    }

    private void UpdateTextFields(int vol)
    {
        foreach (var text in _textes)
        {
            // N0 gives group separators and no decimals in the current culture.
            text.text = string.Format("{0,0:N0}", vol);
        }
    }
}
