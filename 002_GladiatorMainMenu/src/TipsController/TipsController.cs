/*
 * Shows a sequence of random localized loading tips in the child Text, queued as fade-in, hold and
 * fade-out steps on an ActionHandler. Start picks the number of tips: either a fixed count, or as
 * many full tip cycles as fit in the tracker's average load time. Each tip becomes a chain of
 * actions that the handler plays in order, and every tween is kept so that OnDisable can cancel
 * it. A GDPR dialog event hides the Text's GameObject, while the tweens keep running on this
 * object.
 */
using LoadTimeTracker;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace TipsController
{
    public class TipsController : MonoBehaviour
    {
        #region Fields
        [SerializeField]
        private int tipsAmount = 29;

        [SerializeField]
        private float notShowTipLoadTime = 2f;

        [SerializeField]
        private float showTipTime = 3f;

        [SerializeField]
        private float tipAppearingTime = 1f;

        [SerializeField]
        private float tipDisappearingTime = 1f;

        [SerializeField]
        private ShowingMode showingMode = ShowingMode.useExpectedLodingTime;

        [SerializeField]
        private AppearingMode appearingMode;

        /// <summary>
        /// Count used when the tip count is not derived from load time.
        /// </summary>
        private int showingTipsAmount = 3;
        private float expectedLoadingTime;

        private SceneLoadTimeTracker loadTracker;
        private ConsequenceActionHandler.ActionHandler animationHandler;

        private Text tipsText;
        /// <summary>
        /// Every tween handed to the handler, kept only so that OnDisable can cancel it.
        /// </summary>
        private List<LTDescr> usedTweens = new List<LTDescr>();
        #endregion

        #region MonoBehaviour
        private void OnEnable()
        {
            GdprDialog.OnGdprDialogShowed += DisableTips;
        }

        private void OnDisable()
        {
            GdprDialog.OnGdprDialogShowed -= DisableTips;

            foreach (var tween in usedTweens)
            {
                if (tween != null)
                    LeanTween.cancel(tween.uniqueId);
            }
        }

        private void Start()
        {
            // The Text must be found before it is cleared, and the tracker must be fetched before
            // ShowSeveralTips reads its average load time.
            GetText();
            tipsText.text = string.Empty;

            GetTracker();
            GetAnimationHandler();

            switch (showingMode)
            {
                case ShowingMode.notUseExpectedLoadingTime:
                    ShowOneTip();
                    break;
                case ShowingMode.useExpectedLodingTime:
                    ShowSeveralTips();
                    break;
            }
        }
        #endregion

        #region Private methods
        private void ShowOneTip()
        {
            var tipsToShow = GetRandomDifferentTips(showingTipsAmount);

            for (int i = 0; i < tipsToShow.Count; i++)
            {
                QueueTipAnimations(tipsToShow[i]);
            }
        }

        private void ShowSeveralTips()
        {
            // Starts at the fixed count; only useExpectedLodingTime replaces it with the count
            // derived from the tracker's average accurate load time.
            int neededAmount = showingTipsAmount;

            switch (showingMode)
            {
                case ShowingMode.useExpectedLodingTime:
                    expectedLoadingTime = loadTracker.AverageAccurateLoadTime;
                    neededAmount = GetNeededTipsAmount(expectedLoadingTime);
                    break;
            }

            var tipsToShow = GetRandomDifferentTips(neededAmount);

            for (int i = 0; i < tipsToShow.Count; i++)
            {
                QueueTipAnimations(tipsToShow[i]);
            }
        }

        /// <summary>
        /// Divides the load time by one full tip cycle (appear plus hold plus disappear) and keeps
        /// at least one tip once the threshold is reached. With the defaults, a cycle is 1 + 3 + 1
        /// = 5 s. A 12 s load gives (int)2.4 = 2 tips, 3 s gives 0 raised to 1, and 1.5 s is under
        /// 2 s, so it gives 0 tips.
        /// </summary>
        private int GetNeededTipsAmount(float loadTime)
        {
            if (loadTime < notShowTipLoadTime)
                return 0;

            // Calculate how many tips animations fits in load time
            int amount = (int)(loadTime / (showTipTime + tipAppearingTime + tipDisappearingTime));

            // Min amount is 1
            return Mathf.Max(amount, 1);
        }

        /// <summary>
        /// Returns neededAmount tip numbers from 1 to tipsAmount; zero or less returns an empty
        /// list, so nothing is queued.
        /// </summary>
        private List<int> GetRandomDifferentTips(int neededAmount)
        {
            var resultList = new List<int>();

            for (int i = 0; i < neededAmount; i++)
            {
                // Random.Range with ints excludes the upper bound, so the +1 makes tipsAmount
                // reachable: with 29, the range is 1 to 29.
                int newRandom = Random.Range(1, tipsAmount + 1);

                // A number already chosen is drawn again while unchosen ones remain.
                while (resultList.Contains(newRandom) && resultList.Count < tipsAmount)
                    newRandom = Random.Range(1, tipsAmount + 1);

                resultList.Add(newRandom);
            }

            return resultList;
        }

        /// <summary>
        /// Queues three or four actions for one tip (setup, appear, hold and disappear), which the
        /// handler plays after everything queued earlier.
        /// </summary>
        private void QueueTipAnimations(int tipIndex)
        {
            // SETUP ANIMATION ACTION
            void setupAnimationAction()
            {
                SetTextAlpha(0f);
                SetTipText(tipIndex);
            }

            animationHandler.AddAction(new ConsequenceActionHandler.ImmediateAction(setupAnimationAction));


            // APPEAR ANIMATION ACTION
            switch (appearingMode)
            {
                case AppearingMode.smoothly:
                    // Appear animation
                    void interpolateTextAlphaAppear(float value) => UpdateAppearAnimation(value);
                    // Forces alpha to exactly 1 at the end, whatever the last interpolated value
                    // was.
                    void onAppearComplete() => SetTextAlpha(1f);

                    // The tween starts on creation, but the LeanTweenAction constructor pauses it
                    // until the handler reaches it.
                    var appearTween = LeanTween.value(gameObject, interpolateTextAlphaAppear, 0f, 1f, tipAppearingTime).setOnComplete(onAppearComplete);
                    animationHandler.AddAction(new ConsequenceActionHandler.LeanTweenAction(appearTween));

                    usedTweens.Add(appearTween);
                    break;
                case AppearingMode.atOnce:
                    void showAction() => SetTextAlpha(1f);
                    animationHandler.AddAction(new ConsequenceActionHandler.ImmediateAction(showAction));
                    break;
            }


            // SHOW TIP ACTION
            float showingTime = showTipTime;

            switch(appearingMode)
            {
                case AppearingMode.atOnce:
                    // if we use only one tip so show time must include appearing and disappearing time
                    showingTime = showTipTime + tipAppearingTime + tipDisappearingTime;
                    break;
            }

            void interpolateTextAlphaShow(float value) => UpdateAppearAnimation(value);

            // Interpolating from 1 to 1 keeps the tip fully visible and acts only as a timer that
            // finishes this step after showingTime.
            var showTween = LeanTween.value(gameObject, interpolateTextAlphaShow, 1f, 1f, showingTime);
            animationHandler.AddAction(new ConsequenceActionHandler.LeanTweenAction(showTween));

            usedTweens.Add(showTween);


            // DISAPPEAR ANIMATION ACTION
            switch(appearingMode)
            {
                case AppearingMode.smoothly:
                    // Disappear animation
                    void interpolateTextAlphaDisappear(float value) => UpdateAppearAnimation(value);
                    // Leaves alpha at exactly 0 when the fade-out ends.
                    void onDisappearComplete() => SetTextAlpha(0f);

                    var disappearTween = LeanTween.value(gameObject, interpolateTextAlphaDisappear, 1f, 0f, tipDisappearingTime).setOnComplete(onDisappearComplete);
                    animationHandler.AddAction(new ConsequenceActionHandler.LeanTweenAction(disappearTween));

                    usedTweens.Add(disappearTween);
                    break;
                case AppearingMode.atOnce:
                    void hideAction() => SetTextAlpha(0f);
                    animationHandler.AddAction(new ConsequenceActionHandler.ImmediateAction(hideAction));
                    break;
            }
        }

        private void ShowTip(int tipIndex)
        {
            SetTextAlpha(1f);
            SetTipText(tipIndex);
        }

        private void SetTipText(int tipIndex)
        {
            SetTipText($"loadingTip_{tipIndex}");
        }

        private void SetTipText(string key)
        {
            tipsText.text = XLocalization.Get(key);
        }

        private void UpdateAppearAnimation(float animationProgress)
        {
            SetTextAlpha(animationProgress);
        }

        private void SetTextAlpha(float value)
        {
            // Only the alpha changes; the Text's colour channels are kept.
            tipsText.color = new Color(tipsText.color.r, tipsText.color.g, tipsText.color.b, value);
        }

        #region Getters
        private void GetText()
        {
            if (tipsText == null)
            {
                tipsText = GetComponentInChildren<Text>();
            }
        }

        private void GetAnimationHandler()
        {
            if (animationHandler == null)
            {
                animationHandler = new ConsequenceActionHandler.ActionHandler();
            }
        }

        private void GetTracker()
        {
            if (loadTracker == null)
            {
                loadTracker = SceneLoadTimeTracker.Instance;
            }
        }
        #endregion

        private void CheckLoadingScene(int sceneBuildIndex)
        {
            // Hides the tips when the scene at this build index is named MainMenu.
            if (SceneManager.GetSceneByBuildIndex(sceneBuildIndex).name == "MainMenu")
            {
                DisableTips();
            }
        }

        private void DisableTips()
        {
            // Only the Text's GameObject is deactivated; the tweens belong to this object and keep
            // running, and EnableTips reverses this.
            tipsText.gameObject.SetActive(false);
        }

        private void EnableTips()
        {
            tipsText.gameObject.SetActive(true);
        }
        #endregion
    }
}
