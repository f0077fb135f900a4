/*
 * Tests for small UI components and the action queue, each driving the engine by frames or seconds
 * and then checking what the player would see. The progress bar tests share one bar built by
 * MakeBar and read it through Lit, which prints one '#' or '.' per segment. Private serialized
 * fields are filled by name through Set before the first step. The queue tests log strings from
 * ImmediateAction callbacks and use a 0.1-second tween to hold the queue open, so the order of log
 * entries shows what ran and when.
 */
using System.Collections.Generic;
using System.Linq;
using ConsequenceActionHandler;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Job 39: small UI helpers and the ConsequenceActionHandler queue.
    public class UiHelpersTests : EngineTest
    {
        /// <summary>
        /// Rebuilt by MakeBar in each bar test, together with its ten segment images.
        /// </summary>
        ProgressBar bar;
        Image[] segments;
        /// <summary>
        /// The one sprite instance that stands for a lit segment; Lit compares by this instance, so
        /// a segment with a different sprite counts as dark.
        /// </summary>
        readonly Sprite on = Sprite.Create(null, new Rect(0f, 0f, 1f, 1f), Vector2.zero);

        /// <summary>
        /// Ten segment images are parented under the bar. Segment 0 starts with the lit sprite and
        /// every other segment gets a sprite of its own, so the first assertion in each bar test
        /// shows whether the bar resets them all.
        /// </summary>
        void MakeBar()
        {
            bar = Make<ProgressBar>();
            segments = new Image[10];
            for (int i = 0; i < segments.Length; i++)
            {
                segments[i] = Make<Image>("segment" + i);
                segments[i].transform.SetParent(bar.transform);
                segments[i].sprite = i == 0 ? on : Sprite.Create(null, new Rect(0f, 0f, 1f, 1f), Vector2.zero);
            }
        }

        /// <summary>
        /// Turns the segments into a ten-character string, for example "####......" when the first
        /// four show the lit sprite.
        /// </summary>
        string Lit()
        {
            return string.Concat(segments.Select(s => s.sprite == on ? '#' : '.'));
        }

        /// <summary>
        /// Compares whole rotations with a 0.1-degree tolerance, so -120 and 240 degrees about Z
        /// count as the same angle.
        /// </summary>
        static void AssertSpin(float degrees, Component spinner)
        {
            Assert.True(Quaternion.Angle(Quaternion.Euler(0f, 0f, degrees), spinner.transform.rotation) < 0.1f);
        }

        /// <summary>
        /// Makes a button named after its window that appends that name to clicks when clicked,
        /// then attaches the keyboard back handler to the same object.
        /// </summary>
        static KeyboardBackButton BackButton(string window, List<string> clicks)
        {
            var button = Make<Button>(window);
            button.onClick.AddListener(() => clicks.Add(window));
            return button.gameObject.AddComponent<KeyboardBackButton>();
        }

        /// <summary>
        /// Gives one full press and release across two frames, so back-to-back calls do not leave
        /// Escape held.
        /// </summary>
        static void PressEscape()
        {
            Input.Press(KeyCode.Escape);
            Engine.Step();
            Input.Release(KeyCode.Escape);
            Engine.Step();
        }

        // A tween step as the game queues it: it finishes when its tween has played.
        static LeanTweenAction Tween() { return new LeanTweenAction(LeanTween.value(new GameObject("tween"), v => { }, 0f, 1f, 0.1f)); }

        [Fact]
        public void ProgressBar_LightsSegmentsForProgressWithoutGoingBack()
        {
            // All ten segments start dark after the first step, whatever sprites they were built
            // with.
            MakeBar();
            Engine.Step();
            Assert.Equal("..........", Lit());

            // 0.45 of ten segments is 4.5, and the expected string lights four, so partial
            // segments stay dark.
            bar.Progress = 0.45f;
            Engine.Step();
            Assert.Equal("####......", Lit());
            // Lowering progress to 0.2 keeps the four lit segments, but 0 clears them all.
            bar.Progress = 0.2f;
            Engine.Step();
            Assert.Equal("####......", Lit());
            bar.Progress = 0f;
            Engine.Step();
            Assert.Equal("..........", Lit());
        }

        [Fact]
        public void ProgressBar_MarqueeMovesFourLitSegmentsUntilProgressIsShown()
        {
            MakeBar();
            bar.Marquee = true;
            Engine.Step();
            // The marquee shows a block of four lit segments and, after 0.11 seconds, has moved it
            // one segment to the right.
            Assert.Equal("..####....", Lit());
            Engine.Seconds(0.11f);
            Assert.Equal("...####...", Lit());

            bar.Marquee = false;
            // Turning the marquee off and setting 0.3 replaces the block with three segments from
            // the start.
            bar.Progress = 0.3f;
            Engine.Step();
            Assert.Equal("###.......", Lit());
        }

        [Fact]
        public void Spinners_TurnThirtyDegreesClockwiseEveryTenthOfASecond()
        {
            var rotate = Make<Rotate>();
            var loader = Make<SpinnerLoader>();

            // -120 degrees is four 30-degree steps. 0.35 seconds holds only three full tenths, so
            // the expected angle also counts a turn made right at the start.
            Engine.Seconds(0.35f);

            AssertSpin(-120f, rotate);
            AssertSpin(-120f, loader);
        }

        [Fact]
        public void Rotate_StopsWhileDisabledAndResumesWithOneRoutine()
        {
            var rotate = Make<Rotate>();
            rotate.enabled = false;
            // Only the first -30 step happens while the component is disabled.
            Engine.Seconds(0.3f);
            AssertSpin(-30f, rotate);

            rotate.enabled = true;
            // 0.15 seconds after re-enabling, two more steps have been made, reaching -90. A
            // second running routine would have turned it further.
            Engine.Seconds(0.15f);
            AssertSpin(-90f, rotate);
        }

        [Fact]
        public void BackKey_ClicksLatestOpenedBackButtonThenThePreviousOne()
        {
            var clicks = new List<string>();
            var shop = BackButton("shop", clicks);
            var confirm = BackButton("confirm", clicks);
            // The confirm button is made after the shop one, so it is the latest opened.
            Engine.Step();

            PressEscape();
            Assert.Equal(new[] { "confirm" }, clicks);

            // With confirm hidden and shop not interactable, Escape clicks nothing. Once shop is
            // interactable again, the same key clicks it.
            confirm.gameObject.SetActive(false);
            shop.GetComponent<Button>().interactable = false;
            PressEscape();
            Assert.Equal(new[] { "confirm" }, clicks);
            shop.GetComponent<Button>().interactable = true;
            PressEscape();
            Assert.Equal(new[] { "confirm", "shop" }, clicks);

            shop.gameObject.SetActive(false);
            // When no back button is active, the current back button is null.
            Assert.True(KeyboardBackButton.CurrentActiveBack == null);
        }

        [Fact]
        public void ClickHint_HoldsTargetButtonPressedWhileTheFingerIsDown()
        {
            var attack = new GameObject("attack", typeof(RectTransform), typeof(Image), typeof(Button));
            attack.transform.position = new Vector3(100f, 50f, 0f);
            var circle = new GameObject("circle");
            circle.SetActive(false);
            var hint = new GameObject("hint", typeof(RectTransform), typeof(Animator)).AddComponent<ButtonClickHint>();
            var animator = hint.GetComponent<Animator>();
            // Sets Target and DrawCircle before the first step; the animator and the circle are
            // filled by field name.
            hint.Target = (RectTransform)attack.transform;
            hint.DrawCircle = true;
            Set(hint, "_animator", animator);
            Set(hint, "_circle", circle);
            var image = attack.GetComponent<Image>();
            // The expected pressed tint is the pressedColor from the button's own color block,
            // multiplied by white.
            var pressed = Color.white * attack.GetComponent<Button>().colors.pressedColor;

            Engine.Step();
            // On the first step the hint moves onto the target button and sets the animator's
            // "down" flag.
            Assert.Equal(attack.transform.position, hint.transform.position);
            Assert.True(animator.GetBool("down"));
            Engine.Seconds(0.5f);
            Assert.False(circle.activeSelf);

            // The circle appears and the button is tinted only once the FingerDown state has
            // played for about a second. Half a second later everything returns to rest: circle
            // hidden, white color, "down" cleared.
            animator.Play("FingerDown");
            Engine.Seconds(1.05f);
            Assert.True(circle.activeSelf);
            Assert.Equal(pressed, image.color);

            Engine.Seconds(0.5f);
            Assert.False(circle.activeSelf);
            Assert.Equal(Color.white, image.color);
            Assert.False(animator.GetBool("down"));
        }

        [Fact]
        public void ClickHint_DestroyedMidPress_RestoresButtonColor()
        {
            var attack = new GameObject("attack", typeof(RectTransform), typeof(Image), typeof(Button));
            var hint = new GameObject("hint", typeof(RectTransform), typeof(Animator)).AddComponent<ButtonClickHint>();
            hint.Target = (RectTransform)attack.transform;
            Set(hint, "_animator", hint.GetComponent<Animator>());
            // Starts FingerDown at normalized time 1, so the button is already tinted when the
            // hint is destroyed.
            hint.GetComponent<Animator>().Play("FingerDown", 0, 1f);
            Engine.Seconds(0.2f);
            Assert.NotEqual(Color.white, attack.GetComponent<Image>().color);

            Object.Destroy(hint.gameObject);
            Engine.Step();

            Assert.Equal(Color.white, attack.GetComponent<Image>().color);
        }

        [Fact]
        public void InfoPanel_OpensUnderMainWindowAndClosesOnAnyClick()
        {
            var mainWindow = new GameObject("mainWindow");
            var prefabs = new GameObject("prefabs");
            // The prefab sits under an inactive parent, so the template itself never runs.
            prefabs.SetActive(false);
            new GameObject("infoPanel", typeof(InfoPanelBase)).transform.SetParent(prefabs.transform);
            var info = Make<InfoPanelButton>();
            Set(info, "_infoPanelPrefab", prefabs.transform.GetChild(0).gameObject);

            info.ShowInfoPanel();
            // Three frames pass before the check, and one panel is expected under the object made
            // as mainWindow.
            Engine.Frames(3);
            Assert.Equal(1, mainWindow.transform.childCount);

            // Any left mouse press closes the panel within one step.
            Input.Press(KeyCode.Mouse0);
            Engine.Step();
            Assert.Equal(0, mainWindow.transform.childCount);
        }

        [Fact]
        public void ActionQueue_RunsActionsInTurnWaitingForEachToFinish()
        {
            var log = new List<string>();
            var handler = new ActionHandler();
            handler.AddAction(new ImmediateAction(() => log.Add("setup")));
            handler.AddAction(Tween());
            handler.AddAction(new ImmediateAction(() => log.Add("show")));
            // A null callback and a tween list holding only null must not stall the queue: after
            // 0.2 seconds "hide" has still run.
            handler.AddAction(new ImmediateAction(null));
            handler.AddAction(new LeanTweenAction(new List<LTDescr> { null }));
            handler.AddAction(new ImmediateAction(() => log.Add("hide")));
            // The first action runs during AddAction itself, while the tween holds back the rest
            // until it finishes.
            Assert.Equal(new[] { "setup" }, log);

            Engine.Seconds(0.2f);
            Assert.Equal(new[] { "setup", "show", "hide" }, log);
        }

        [Fact]
        public void ActionQueue_InsertAtFrontGoesNextAndRemovedActionNeverRuns()
        {
            var log = new List<string>();
            var handler = new ActionHandler();
            var dropped = new ImmediateAction(() => log.Add("dropped"));
            handler.AddAction(Tween());
            handler.AddAction(new ImmediateAction(() => log.Add("queued")));
            handler.AddAction(dropped);
            // Inserting at index 0 while the tween runs puts "urgent" ahead of "queued". The
            // removed action is never run.
            handler.Insert(0, new ImmediateAction(() => log.Add("urgent")));
            handler.RemoveAction(dropped);

            Engine.Seconds(0.2f);
            Assert.Equal(new[] { "urgent", "queued" }, log);

            // Once the queue is empty, an inserted action runs at once, with no engine step.
            handler.Insert(0, new ImmediateAction(() => log.Add("idle")));
            Assert.Equal("idle", log.Last());
        }

        [Fact]
        public void PanelMover_FollowsCameraYawWithinItsLimits()
        {
            var camera = Make<Camera>();
            var mover = new GameObject("panel", typeof(RectTransform)).AddComponent<PanelMoverByCamera>();
            mover.xMax = 30f;
            var panel = (RectTransform)mover.transform;
            // The first step records the starting yaw of 0.
            Engine.Step();

            camera.transform.rotation = Quaternion.Euler(0f, 20f, 0f);
            Engine.Step();
            // The panel moves by the change in yaw, clamped to xMax. 0→20 gives x 20. 20→40 would
            // give 40 but is clamped to 30. 40→5 gives -5, and 5→-5 gives -15. Setting x straight
            // to the yaw would have given -5.
            Assert.Equal(20f, panel.anchoredPosition.x, 2);
            camera.transform.rotation = Quaternion.Euler(0f, 40f, 0f);
            Engine.Step();
            Assert.Equal(30f, panel.anchoredPosition.x, 2);
            camera.transform.rotation = Quaternion.Euler(0f, 5f, 0f);
            Engine.Step();
            camera.transform.rotation = Quaternion.Euler(0f, -5f, 0f);
            Engine.Step();
            Assert.Equal(-15f, panel.anchoredPosition.x, 2);
        }

        [Fact]
        public void LoadRectPrefab_KeepsOneCopyAtItsPointWhileEnabled()
        {
            var prefabs = new GameObject("prefabs");
            prefabs.SetActive(false);
            new GameObject("badge", typeof(RectTransform)).transform.SetParent(prefabs.transform);
            LoadRectPrefubAtPoint slot = null;
            // The slot is made and its prefab field set inside Engine.Build, and the copy is
            // expected right after it.
            Engine.Build(() =>
            {
                slot = new GameObject("slot", typeof(RectTransform)).AddComponent<LoadRectPrefubAtPoint>();
                slot.transform.position = new Vector3(5f, 6f, 0f);
                Set(slot, "_prefub", prefabs.transform.GetChild(0));
            });
            Assert.Equal(slot.transform.position, slot.transform.GetChild(0).position);

            slot.gameObject.SetActive(false);
            // Disabling removes the copy after one step. Re-enabling puts it back with no step.
            Engine.Step();
            Assert.Equal(0, slot.transform.childCount);
            slot.gameObject.SetActive(true);
            Assert.Equal(1, slot.transform.childCount);
        }

        [Fact]
        public void VisibleByPlatform_HidesObjectOnUnlistedPlatforms()
        {
            var android = Make<VisibleByPlatform>();
            android.platforms = new[] { RuntimePlatform.IPhonePlayer, RuntimePlatform.Android };
            var ios = Make<VisibleByPlatform>();
            ios.platforms = new[] { RuntimePlatform.IPhonePlayer };

            // The assertions need the current platform to be Android, since only the first list
            // holds it.
            Engine.Step();

            Assert.True(android.gameObject.activeSelf);
            Assert.False(ios.gameObject.activeSelf);
        }

        [Fact]
        public void PopupButtons_CloseTheWholePopupAndOpenTheirUrl()
        {
            var popup = new GameObject("popup");
            var close = Make<DestroyRootBtn>();
            close.transform.SetParent(popup.transform);
            var link = new GameObject("privacy", typeof(Button)).AddComponent<GoToURLBtn>();
            link.transform.SetParent(popup.transform);
            Set(link, "_url", "http://privacy.example/Policy.pdf");
            Engine.Step();

            link.GetComponent<Button>().onClick.Invoke();
            // The close button acts on pointer up and removes its whole popup root, so after one
            // step the popup compares equal to null under Unity's destroyed-object check.
            close.OnPointerUp(new PointerEventData(null));
            Engine.Step();

            Assert.Equal("http://privacy.example/Policy.pdf", Application.lastOpenedUrl);
            Assert.True(popup == null);
        }
    }
}
