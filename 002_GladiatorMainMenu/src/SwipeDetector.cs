/*
 * Reports swipes to OnSwipe: a press and release of the finger (or mouse) that moved farther than
 * the minimum distance, in the direction of its longer axis.
 */
using System;
using UnityEngine;

public class SwipeDetector : MonoBehaviour
{
    public static event Action<SwipeData> OnSwipe;

    [SerializeField] private float _minDistanceForSwipe = 20f;
    private Vector2 _startPosition;

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
            _startPosition = Input.mousePosition;

        if (Input.GetMouseButtonUp(0))
        {
            Vector2 endPosition = Input.mousePosition;
            Vector2 delta = endPosition - _startPosition;
            if (delta.magnitude < _minDistanceForSwipe)
                return;

            SwipeDirection direction;
            if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
                direction = delta.x > 0 ? SwipeDirection.Right : SwipeDirection.Left;
            else
                direction = delta.y > 0 ? SwipeDirection.Up : SwipeDirection.Down;

            OnSwipe?.Invoke(new SwipeData { StartPosition = _startPosition, EndPosition = endPosition, Direction = direction });
        }
    }
}
