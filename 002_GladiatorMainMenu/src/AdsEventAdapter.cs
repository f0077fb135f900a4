/*
 * Wraps a rewarded-video request: the caller's callback is kept in a static field, AdsManager is
 * asked to show the ad with OnAdComplited as its handler, and a waiting overlay is spawned from
 * Resources. Completion destroys the overlay and runs the callback; ClearEvent drops both without
 * running it.
 */
using UnityEngine;
using UnityEngine.Events;

using PrilaVo;

/// <summary>
/// Shows easitly AddsManager.
/// </summary>
public class AdsEventAdapter
{
	static GameObject _addWaiting;
	static System.Action _onAdCompleted = null;

	public static void ShowRewardedVideo(System.Action onAdCompleted,
		 AdvertisingManager.UnityPlacementIDs currentPlacementIDs  = AdvertisingManager.UnityPlacementIDs.rewardedVideo)
	{
		_onAdCompleted = onAdCompleted;

		AdsManager.Instance.ShowRewardedVideo(OnAdComplited,currentPlacementIDs);

		_addWaiting = GameObject.Instantiate(Resources.Load<GameObject>("AdWaitingUI/CanvasAddWaiting"));
	}

	public static void ClearEvent()
	{
		if(_addWaiting != null)
		{
			GameObject.Destroy(_addWaiting);
		}

		_onAdCompleted = null;
	}

	static void OnAdComplited()
	{
		if(_addWaiting != null)
		{
			GameObject.Destroy(_addWaiting);
		}

		if(_onAdCompleted != null)
		{
			_onAdCompleted();
		}
	}
}
