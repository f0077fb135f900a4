/*
 * Plays a highlight sweep across a UI button. FlashEnable spawns a copy of the flash prefab as a
 * child of the button and tweens it horizontally with LeanTween, either once, a set number of
 * times or with no count limit. FlashDisable cancels that tween by its stored id. The required
 * Mask clips the moving sprite to the button's shape.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Mask))]
public class ButtonFlasher : MonoBehaviour
{
    [SerializeField] private GameObject _flashSpritePrefab;
    [SerializeField] private Vector3 _startOffset;
    [SerializeField] private bool _loop;
    [SerializeField]  private int _loopCount = 1;
    [SerializeField]  private float _loopTime = 2.5f;

    /// <summary>
    /// Id of the latest tween. Each FlashEnable call overwrites it, so FlashDisable and OnDestroy
    /// cancel only the most recent sweep.
    /// </summary>
    private int _leanTweenId = 0;


    void Start()
    {
    }

    public void FlashEnable()
    {
        if (_flashSpritePrefab != null)
        {
            GameObject TempSprite = Instantiate(_flashSpritePrefab.gameObject, transform.position + _startOffset, transform.rotation, transform);

            // The tween target x is button width plus sprite width. For example, 200 + 40 gives
            // 240.
            float buttonWidth = GetComponent<RectTransform>().rect.width;
            float spriteWidth = TempSprite.GetComponent<RectTransform>().rect.width;

            if (!_loop)
            {
                _leanTweenId = LeanTween.moveX(TempSprite.GetComponent<RectTransform>(), buttonWidth + spriteWidth, _loopTime).setLoopOnce().id;
            }
            else
            {
                // A count of zero or less falls through to setLoopClamp with no count, which keeps
                // the sweep repeating.
                if (_loopCount > 0)
                {
                    _leanTweenId = LeanTween.moveX(TempSprite.GetComponent<RectTransform>(), buttonWidth + spriteWidth, _loopTime).setLoopClamp(_loopCount).id;
                }
                else
                {
                    _leanTweenId = LeanTween.moveX(TempSprite.GetComponent<RectTransform>(), buttonWidth + spriteWidth, _loopTime).setLoopClamp().id;
                }
            }
        }
    }

    public void FlashDisable()
    {
        LeanTween.cancel(_leanTweenId);
    }

    private void OnDestroy()
    {
        FlashDisable();
    }
}
