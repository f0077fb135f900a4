/*
 * Spins a waiting indicator on unscaled time, so it keeps turning while the game is paused: every
 * 0.1 s it turns 30 degrees, and after 5 s it destroys its whole root object.
 */
using UnityEngine;


/// <summary>
/// On Start rotates wheel for few seconds.
/// </summary>
public class AdsWaitingAnimation : MonoBehaviour 
{
	float _nextTime = 0.2f;
	const float _interval = 0.1f;
	float _timeFromStart;

	void Start () 
	{
		_nextTime = Time.unscaledTime + _interval;
		_timeFromStart = 0;
	}

	void Update () 
	{
		_timeFromStart += Time.unscaledDeltaTime;

		if(_timeFromStart > 5)
	    {
			Destroy(transform.root.gameObject);
			return;
		}

		if (Time.unscaledTime < _nextTime)
		{
			return;
		}

		_nextTime = Time.unscaledTime + _interval;
		transform.Rotate(Vector3.forward, -30f,Space.World);
	}
}
