using UnityEngine;

// one swipe in screen points, its direction being the way the finger moved
public struct SwipeData
{
    public Vector2 StartPosition;
    public Vector2 EndPosition;
    public SwipeDirection Direction;
}
