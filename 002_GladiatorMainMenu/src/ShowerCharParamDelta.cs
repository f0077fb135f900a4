/*
 * Draws two overlapping fill bars that compare a saved and a current value of one character
 * parameter, read from a MainCharacteraramsDelta in a parent. Both bars start transparent. They
 * are redrawn every half second, starting 0.1 seconds after Start, with colors and draw order
 * showing whether the current value is above, equal to or below the saved one.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowerCharParamDelta : MonoBehaviour
{
    public enum CharParamTypes
    {
        strength,
        speed,
        armor
    };

    MainCharacteraramsDelta _data;

    [SerializeField]
    CharParamTypes _paramType;

    [SerializeField]
    Image _saved;
    [SerializeField]
    Image _current;

    [SerializeField]
    Color _savedColor = new Color(0.0f, 1.0f, 1.0f, 1.0f);

    [SerializeField]
    Color _savedColorUp = new Color(0.0f, 1.0f, 0.0f, 1.0f);

    [SerializeField]
    Color _savedColorDown = new Color(1, 0.0f, 0.0f, 1.0f);

    [SerializeField]
    Color _plusColor = new Color(0.0f, 0.5f, 0.0f, 1.0f);

    [SerializeField]
    Color _minusColor = new Color(0.5f, 0.0f, 0.0f, 1.0f);

    // Use this for initialization
    void Start()
    {
        _data = GetComponentInParent<MainCharacteraramsDelta>();
        _current.color = new Color(0, 0, 0, 0);
        _saved.color = new Color(0, 0, 0, 0);

       // Invoked by method name, so renaming ReDraw stops the updates without a compile error.
       InvokeRepeating("ReDraw", 0.1f, 0.5f);
	}

    void Update()
    {
        
    }

    void ReDraw()
    {
        // Without a MainCharacteraramsDelta in the parents nothing is drawn and both bars stay
        // transparent.
        if (_data == null)
            return;
        float _saved_value = 0;
        float _current_value = 0;
        float _max_val = 10.0f;

        switch (_paramType)
        {
            case CharParamTypes.strength:
                _saved_value = _data.SavedStrength;
                _current_value = _data.CurrentStrength;
                // Divisor for the fill ratio: strength 8 fills half the bar.
                _max_val = 16.0f;
                break;
            case CharParamTypes.speed:
                _saved_value = _data.SavedSpeed;
                _current_value = _data.CurrentSpeed;
                _max_val = 1.0f;
                break;
            case CharParamTypes.armor:
                _saved_value = _data.SavedArmor;
                _current_value = _data.CurrentArmor;
                _max_val = 9.5f;
                break;
        }

        _current.fillAmount = _current_value / _max_val;
        _saved.fillAmount = _saved_value / _max_val;

        if (_current_value > _saved_value)
        {
            _current.color = _plusColor;
            _saved.color = _savedColorUp;
            // Sibling index 0 is drawn first among siblings, so the longer current bar goes behind
            // and the saved one shows on top of it.
            _current.transform.SetSiblingIndex(0);
        }
        else
        {

            _saved.color = _minusColor;

            if (_current_value == _saved_value)
            {
                _current.color = _savedColor;
            }
            else
            {
                _current.color = _savedColorDown;
            }
            // Here the saved bar is the longer or equal one, so it goes behind instead.
            _saved.transform.SetSiblingIndex(0);
        }

    }
}
