/// <summary>
/// Swipe directions, which SwipeDetector picks from the swipe's longer axis.
/// </summary>
public enum SwipeDirection
{
    Up,
    Down,
    Left,
    Right
}
