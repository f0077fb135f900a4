/*
 * Centres one child of this transform in a horizontal ScrollRect, scaling the focused child to 1
 * and the others to 0.75. Swipes and the prev/next buttons move the focus by one child, tweening
 * the normalized position with LeanTween over _scrollSpeed. Input is blocked until the tween
 * finishes. Child i sits at position i/(childCount−1); with 5 children the steps are 0.25.
 * Whenever no tween runs, Update snaps the view back to the focused child.
 */
using UnityEngine;
using UnityEngine.UI;

public class DMScrollViewHelper : MonoBehaviour
{
    [SerializeField] private ScrollRect _scrollRect;
    [SerializeField] private float _scrollSpeed;
    private float _newPosition = 0;
    /// <summary>
    /// Index of the centred child. The swipe and button paths clamp it to 0..childCount−1.
    /// </summary>
    private int _currentChildInFocus = 0;
    private Vector2 _oldPointerPosition;
    /// <summary>
    /// Set to true when Scroll starts; only the focused child's scale tween clears it on
    /// completion.
    /// </summary>
    private bool _blockUserInput = false;
    
    [SerializeField] private Button prevButton;
    [SerializeField] private Button nextButton;
    
    private void Awake()
    {

    }

    private void Start()
    {
        // The event is static, so OnDestroy must remove this handler to stop it firing on a
        // destroyed object.
        SwipeDetector.OnSwipe += SwipeDetectorOnSwipe;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (i == _currentChildInFocus)
            {
                transform.GetChild(i).localScale = Vector3.one;
            }
            else
            {
                transform.GetChild(i).localScale = Vector3.one * 0.75f;
            }
        }
        
        prevButton.onClick.AddListener(Prev);
        nextButton.onClick.AddListener(Next);
        
        // Opens on the arena stored in DMSettings, without animation.
        ForceScrollTo(DMSettings.CurrentArenaIndex);
    }

    private void Update()
    {
        if (!_blockUserInput)
        {
            // Runs every frame while idle, so any manual drag of the ScrollRect is pulled back at
            // once.
            ForceScrollTo(_currentChildInFocus);
        }
    }
	
    private void OnDestroy()
    {
        SwipeDetector.OnSwipe -= SwipeDetectorOnSwipe;
    }

    private void SwipeDetectorOnSwipe(SwipeData data)
    {
        if (_blockUserInput) return;
        switch (data.Direction)
        {
            case SwipeDirection.Up:
                break;
            case SwipeDirection.Down:
                break;
            case SwipeDirection.Left:
                // A left swipe moves to the next child and a right swipe to the previous one.
                _newPosition += 1f / (transform.childCount - 1);
                _currentChildInFocus++;
                break;
            case SwipeDirection.Right:
                _newPosition -= 1f / (transform.childCount - 1);
				_currentChildInFocus--;
                break;
        }

        // Both values are clamped at the ends so position and index stay in step. Up and Down
        // change neither value but still run Scroll on the current child.
        _newPosition = Mathf.Clamp(_newPosition, 0, 1);
        _currentChildInFocus = Mathf.Clamp(_currentChildInFocus, 0, transform.childCount - 1);
        
        Scroll();
    }

    private void Scroll()
    {
        // Set before the tweens start, so swipes and button clicks are ignored until the scale
        // completion below fires.
        _blockUserInput = true;
        LeanTween.scale(transform.GetChild(_currentChildInFocus).gameObject, Vector3.one, _scrollSpeed).setOnComplete(
            () =>
            {
                _blockUserInput = false;
            });
        // Tweens from the current normalized position to _newPosition, writing each value through
        // OnUpdateValue.
        LeanTween.value(transform.GetChild(_currentChildInFocus).gameObject,
            OnUpdateValue, _scrollRect.horizontalNormalizedPosition, _newPosition, _scrollSpeed);

        // Only the two neighbours are shrunk, because the previous focus can only have been one of
        // them.
        if (_currentChildInFocus > 0)
        {
            var toTransform = transform.GetChild(_currentChildInFocus - 1);
            LeanTween.scale(toTransform.gameObject, Vector3.one * 0.75f, _scrollSpeed);
        }
        if (_currentChildInFocus + 1 < transform.childCount)
        {
            var toTransform = transform.GetChild(_currentChildInFocus + 1);
            LeanTween.scale(toTransform.gameObject, Vector3.one * 0.75f, _scrollSpeed);
        }
        UpdateNextPrevButtons();
    }

    public void ForceScrollTo(int childIndex)
    {
        // Jumps without tweening, e.g. index 3 of 5 children gives position 0.75. Unlike the swipe
        // and button paths, childIndex is stored unclamped.
        _newPosition = 1f / (transform.childCount - 1) * childIndex;
        _newPosition = Mathf.Clamp(_newPosition, 0, 1);
        _currentChildInFocus = childIndex;
        
        _scrollRect.horizontalNormalizedPosition = _newPosition;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (i == _currentChildInFocus)
            {
                transform.GetChild(i).localScale = Vector3.one;
            }
            else
            {
                transform.GetChild(i).localScale = Vector3.one * 0.75f;
            }
        }
        UpdateNextPrevButtons();
    }
    
    private void OnUpdateValue(float value)
    {
        _scrollRect.horizontalNormalizedPosition = value;
    }
    
    /// <summary>
    /// Same step as a left swipe; ignored while a tween runs.
    /// </summary>
    public void Next()
    {
        if (_blockUserInput) return;
        _newPosition += 1f / (transform.childCount - 1);
        _newPosition = Mathf.Clamp(_newPosition, 0, 1);
        _currentChildInFocus++;
        _currentChildInFocus = Mathf.Clamp(_currentChildInFocus, 0, transform.childCount - 1);
        Scroll();
    }

    /// <summary>
    /// Same step as a right swipe; ignored while a tween runs.
    /// </summary>
    public void Prev()
    {
        if (_blockUserInput) return;
        _newPosition -= 1f / (transform.childCount - 1);
        _newPosition = Mathf.Clamp(_newPosition, 0, 1);
        _currentChildInFocus--;
        _currentChildInFocus = Mathf.Clamp(_currentChildInFocus, 0, transform.childCount - 1);
        Scroll();
    }

    /// <summary>
    /// Hides Prev on the first child and Next on the last one.
    /// </summary>
    private void UpdateNextPrevButtons()
    {
        if (_currentChildInFocus == 0) // Первый
        {
            prevButton.gameObject.SetActive(false);
        }
        else
        {
            prevButton.gameObject.SetActive(true);
        }

        if (_currentChildInFocus == transform.childCount - 1) // Последний
        {
            nextButton.gameObject.SetActive(false);
        }
        else
        {
            nextButton.gameObject.SetActive(true);
        }
    }
}
