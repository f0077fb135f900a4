/*
 * Drives one stat row in the upgrade screen: health, strength or endurance, chosen by _type. Each
 * frame it classifies the row as affordable, short of gold or at the cap of 40. Only when that
 * class changes does it switch which buttons, price and labels are shown. A click on an affordable
 * row registers the price with CharacterParamsCard and raises the stat in GameData at once, so the
 * shown value is the pending one. A click while short of gold opens CharacterParamsInAppPanel with
 * the missing amount. Rows redraw when the card cancels or the in-app manager ends.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class CharacterParamsSetting : MonoBehaviour
{
    private enum ParameterState
    {
        Availible,
        InsufficentGold,
        AtMaximum
    }

    private enum ParamType
    {
        Health,
        Strength,
        Endurance
    }

    [SerializeField]
    private Text _value;

    [SerializeField]
    private Text _price;

    [SerializeField]
    private GameObject _buttonPlus;

    [SerializeField]
    private Image _buttonMoney;

    [SerializeField]
    private GameObject _coinIcon;

    [SerializeField]
    private GameObject _valueBack;

    [SerializeField]
    private Text _atMaxText;

    [SerializeField]
    private ParamType _type;

    /// <summary>
    /// Stat value at which the row stops offering upgrades.
    /// </summary>
    private const int _limit = 40;
    private int _multiplier = 100;

    /// <summary>
    /// Starts as Availible, the enum's default, so the first Update changes nothing if the row is
    /// affordable and the scene layout must already match that state.
    /// </summary>
    private ParameterState _currentState;
    private Button _button;

    void OnEnable()
    {
        UpdateCurrentValue();
    }

    // Use this for initialization
    void Start()
    {
        // CharacterParamsCard.Instance must already be set here, which the card's OnEnable does.
        CharacterParamsCard.Instance.OnCancelEvent += UpdateCurrentValue;
        InAppsManager.OnEndManager += UpdateCurrentValue;
        _button = GetComponent<Button>();
    }

    void Update()
    {
        ParameterState state = CalculateState();
        if (state == _currentState)
        {
            return;
        }

        switch (state)
        {
            case ParameterState.Availible:
                _button.interactable = true;
                _price.gameObject.SetActive(true);
                _buttonPlus.SetActive(true);
                _buttonMoney.gameObject.SetActive(false);
                _coinIcon.SetActive(true);
                _valueBack.SetActive(true);
                _atMaxText.gameObject.SetActive(false);
                break;
            case ParameterState.InsufficentGold:
                _button.interactable = true;
                _price.gameObject.SetActive(true);
                _buttonPlus.SetActive(false);
                _buttonMoney.gameObject.SetActive(true);
                _coinIcon.SetActive(true);
                _valueBack.SetActive(true);
                _atMaxText.gameObject.SetActive(false);
                break;
            case ParameterState.AtMaximum:
                _button.interactable = false;
                _price.gameObject.SetActive(false);
                _buttonPlus.SetActive(false);
                _buttonMoney.gameObject.SetActive(false);
                _coinIcon.SetActive(false);
                _valueBack.SetActive(false);
                _atMaxText.gameObject.SetActive(true);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        _currentState = state;
    }

    public void Click()
    {
        switch (_currentState)
        {
            case ParameterState.InsufficentGold:
                // Gold still missing, e.g. price 300 with 120 left gives 180.
                int differnce = CurrentPrice() - CharacterParamsCard.Instance.Residue;
                CharacterParamsInAppPanel.Instance.Show(this.GetComponent<RectTransform>().position, differnce, _buttonMoney);
                break;
            case ParameterState.Availible:
                switch (_type)
                {
                    case ParamType.Health:
                        // The price is read before the stat is raised, since raising it makes the
                        // next upgrade cost 100 more.
                        CharacterParamsCard.Instance.UpdateHealthCounter(CurrentPrice());
                        break;
                    case ParamType.Strength:
                        CharacterParamsCard.Instance.UpdateStrengthCounter(CurrentPrice());
                        break;

                    case ParamType.Endurance:
                        CharacterParamsCard.Instance.UpdateEnduranceCounter(CurrentPrice());
                        break;
                }
                SetCurrentValue(GetCurrentValue() + 1);
                UpdateCurrentValue();
                break;
        }
    }

    void UpdateCurrentValue()
    {
        _value.text = GetCurrentValue().ToString(CultureInfo.InvariantCulture);
        // At the cap the price text is hidden instead of updated.
        if (GetCurrentValue() >= _limit)
        {
            _price.enabled = false;
            return;
        }

        _price.enabled = true;
        _price.text = CurrentPrice().ToString();
    }

    int CurrentPrice()
    {
        // Price is 100 per point above 9, with the value truncated first: 12 costs 300, 12.5 also
        // costs 300, and 39 costs 3000.
        return (int)(GetCurrentValue() - 9) * _multiplier;
    }

    float GetCurrentValue()
    {
        switch (_type)
        {
            case ParamType.Health:
                return GameData.GetGameData().MainCharacter.MaxHealth;
            case ParamType.Strength:
                return GameData.GetGameData().MainCharacter.MaxSterngth;
            case ParamType.Endurance:
                return GameData.GetGameData().MainCharacter.MaxEndurence;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    void SetCurrentValue(float value)
    {
        switch (_type)
        {
            case ParamType.Health:
                GameData.GetGameData().MainCharacter.MaxHealth = value;
                break;
            case ParamType.Strength:
                GameData.GetGameData().MainCharacter.MaxSterngth = value;
                break;
            case ParamType.Endurance:
                GameData.GetGameData().MainCharacter.MaxEndurence = value;
                break;
        }
    }

    ParameterState CalculateState()
    {
        if (GetCurrentValue() >= _limit)
        {
            return ParameterState.AtMaximum;
        }

        // Compares against Residue, not raw gold, so prices of picks already pending in the card
        // count as spent.
        if (CharacterParamsCard.Instance.Residue < CurrentPrice())
        {
            return ParameterState.InsufficentGold;
        }

        return ParameterState.Availible;
    }

    void OnDestroy()
    {
        CharacterParamsCard.Instance.OnCancelEvent -= UpdateCurrentValue;
        InAppsManager.OnEndManager -= UpdateCurrentValue;
        // Clears any shortfall left over from an open purchase panel.
        InAppsManager.difficitGold = 0;
    }
}
