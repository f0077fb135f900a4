/*
 * Draws each detected swipe as a two-point line, turning the swipe's screen start and end into
 * world points through the main camera.
 */
using UnityEngine;

public class SwipeDrawer : MonoBehaviour
{
    LineRenderer lineRenderer;

    /// <summary>
    /// Distance in front of the camera at which the swipe's screen points are placed in world
    /// space.
    /// </summary>
    float zOffset = 10;

    private void Awake()
    {
        lineRenderer = GetComponent<LineRenderer>();
        SwipeDetector.OnSwipe += SwipeDetector_OnSwipe;
    }

    private void OnDestroy()
    {
        SwipeDetector.OnSwipe -= SwipeDetector_OnSwipe;
    }

    private void SwipeDetector_OnSwipe(SwipeData data)
    {
        Vector3[] worldPositions = new Vector3[2];
        worldPositions[0] = Camera.main.ScreenToWorldPoint(new Vector3(data.StartPosition.x, data.StartPosition.y, zOffset));
        worldPositions[1] = Camera.main.ScreenToWorldPoint(new Vector3(data.EndPosition.x, data.EndPosition.y, zOffset));

        lineRenderer.positionCount = 2;
        lineRenderer.SetPositions(worldPositions);
    }
}
