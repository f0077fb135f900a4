/*
 * Drives the rewarded-ad flow through the static switches AdsManager.VideoReady and
 * AdsManager.Result, which a test sets before acting and Dispose puts back. The tests find the
 * waiting spinner by its clone name, advance the engine by frames or seconds, and check whether
 * the reward callback ran.
 */
using PrilaVo.AdvertisingManager;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Job 32: rewarded ads through the ads stand-in, the waiting spinner and the faded ad buttons.
    public class AdsTests : MenuTest
    {
        /// <summary>
        /// Both switches are static, so without this reset a skipped or missing video would carry
        /// into the next test.
        /// </summary>
        public override void Dispose()
        {
            AdsManager.VideoReady = true;
            AdsManager.Result = ShowResult.Finished;
            base.Dispose();
        }

        [Fact]
        public void RewardedAd_SpinnerWaitsUntilTheVideoEndsThenTheRewardComes()
        {
            bool rewarded = false;
            AdsEventAdapter.ShowRewardedVideo(() => rewarded = true, UnityPlacementIDs.getBooster);
            Assert.NotNull(GameObject.Find("CanvasAddWaiting(Clone)"));

            Engine.Frames(3);

            Assert.True(rewarded);
            Assert.Null(GameObject.Find("CanvasAddWaiting(Clone)"));
        }

        [Fact]
        public void SkippedAd_GivesNothingAndTheSpinnerTurnsThenGoesAfterFiveSeconds()
        {
            AdsManager.Result = ShowResult.Skipped;
            bool rewarded = false;
            AdsEventAdapter.ShowRewardedVideo(() => rewarded = true);
            var wheel = GameObject.Find("CanvasAddWaiting(Clone)").transform.Find("Wheel");

            Engine.Seconds(0.5f);
            Assert.NotEqual(Quaternion.identity, wheel.rotation);
            Engine.Seconds(5f);

            Assert.False(rewarded);
            Assert.Null(GameObject.Find("CanvasAddWaiting(Clone)"));
        }

        [Fact]
        public void AdButton_FadedWhileNoVideoIsReady()
        {
            // The first fader is built and stepped while a video is ready, and only then is
            // VideoReady cleared for the second, so the two faders see different states.
            var ready = Wired<NoAdsButtonFader>();
            Engine.Step();
            AdsManager.VideoReady = false;
            var none = Wired<NoAdsButtonFader>();
            Engine.Step();

            Assert.Equal(Color.white, ready.targetGraphics.color);
            Assert.Equal(none.fadedColor, none.targetGraphics.color);
            Assert.Equal(none.fadedColor, none.targetText.color);
        }
    }
}
