/*
 * Fades an optional Image and Text to fadedColor once at Start if there is no internet connection
 * or no rewarded video is ready; this component never restores the colors later.
 */
using UnityEngine;
using UnityEngine.UI;
using PrilaVo.AdvertisingManager;

public class NoAdsButtonFader : MonoBehaviour
{
    public Image targetGraphics;
    public Text targetText;
    public Color fadedColor = new Color(1f, 1f, 1f, .5f);

    void Start()
    {
        if (!AdsManager.IsInternetConection() || !AdsManager.IsReadyRewardedVideoStatic(UnityPlacementIDs.rewardedVideo))
        {
            if (targetGraphics != null)
            {
                targetGraphics.color = fadedColor;
            }
            if (targetText != null)
            {
                targetText.color = fadedColor;
            }
        }
    }
}
