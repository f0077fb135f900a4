/*
 * Tests small menu helpers by feeding them simulated input and frames. Swipe presses the mouse at
 * one point and releases it at another. The detector turns that into direction events, and the
 * drawer and the logger consume them. The arena scroll helper is built with three cards and two
 * arrow buttons. Its scroll position and card scales are checked after swipes, clicks and
 * half-second waits. Other tests drive the swipe joystick with pointer events, stack time-scale
 * limits, run the FPS watcher for simulated seconds and build a UI Extensions example scroll view.
 * Get reads private fields across base classes.
 */
using System.Collections.Generic;
using System.Linq;
using DZTimeScale;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.UI.Extensions.Examples;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

namespace Game.Tests
{
    // Job 39 (menu part): swipes and the swipe joystick, the arena scroll, slow motion and the FPS watcher, the UI Extensions examples.
    public class MenuHelpersTests : EngineTest
    {
        static void Swipe(Vector2 from, Vector2 to)
        {
            Input.mousePosition = from;
            Input.Press(KeyCode.Mouse0);
            // Press and release fall on separate frames, so the detector sees a frame with the
            // button down and a later frame with it up.
            Engine.Step();
            Input.mousePosition = to;
            Input.Release(KeyCode.Mouse0);
            Engine.Step();
        }

        [Fact]
        public void SwipesAreReportedByDirectionDrawnAndLogged()
        {
            Make<Camera>().tag = "MainCamera";
            Make<SwipeDetector>();
            var line = Make<LineRenderer>();
            line.gameObject.AddComponent<SwipeDrawer>();
            Make<SwipeLogger>();
            var swipes = new List<SwipeDirection>();
            SwipeDetector.OnSwipe += data => swipes.Add(data.Direction);
            var log = new List<string>();
            System.Action<string, LogType> logged = (text, type) => log.Add(text);
            Debug.LogWritten += logged;
            Engine.Step();

            // Offsets of (-200, 30) and (10, 200) give Left and Up. The third swipe, (5, -10), is
            // expected to produce no event at all.
            Swipe(new Vector2(300, 200), new Vector2(100, 230));
            Swipe(new Vector2(300, 200), new Vector2(310, 400));
            Swipe(new Vector2(300, 200), new Vector2(305, 190));
            Assert.Equal(new[] { SwipeDirection.Left, SwipeDirection.Up }, swipes);
            // The line holds the two points of the last reported swipe, the Up one, so its end
            // lies higher than its start.
            Assert.Equal(2, line.positionCount);
            Assert.True(line.GetPosition(1).y > line.GetPosition(0).y);
            Debug.LogWritten -= logged;
            Assert.Equal(new[] { "Swipe in Direction: Left", "Swipe in Direction: Up" }, log);

            // The drawer's scene is unloaded: a later swipe no longer reaches it.
            Object.Destroy(line.gameObject);
            Engine.Step();
            Swipe(new Vector2(300, 200), new Vector2(100, 200));
            // The points still rise as after the Up swipe. A redraw for the flat left swipe would
            // have changed that.
            Assert.True(line.GetPosition(1).y > line.GetPosition(0).y);
        }

        // The arena lobby's scroll: its cards under the helper, the arrows beside them.
        static DMScrollViewHelper ArenaScroll(out ScrollRect scroll, out Button prev, out Button next)
        {
            // Out parameters cannot be used inside a lambda, so locals collect the objects and are
            // copied to the outs after Build returns.
            ScrollRect s = null;
            Button p = null, n = null;
            var helper = Engine.Build(() =>
            {
                var h = new GameObject("Content", typeof(RectTransform)).AddComponent<DMScrollViewHelper>();
                // Three cards become the helper's children, in index order 0 to 2.
                for (int i = 0; i < 3; i++) new GameObject("Card" + i, typeof(RectTransform)).transform.SetParent(h.transform);
                (s, p, n) = (Make<ScrollRect>(), Make<Button>("Prev"), Make<Button>("Next"));
                Set(h, "_scrollRect", s);
                Set(h, "_scrollSpeed", 0.3f);
                Set(h, "prevButton", p);
                Set(h, "nextButton", n);
                return h;
            });
            (scroll, prev, next) = (s, p, n);
            return helper;
        }

        static float[] Scales(Component helper)
        {
            // Reads each card's x scale in child order.
            return Enumerable.Range(0, helper.transform.childCount).Select(i => helper.transform.GetChild(i).localScale.x).ToArray();
        }

        [Fact]
        public void ArenaScrollOpensAtTheLastArenaAndStepsBySwipesAndArrows()
        {
            // Index 1 is the middle of three cards. The expected position 0.5 is 1/(3-1), with the
            // focused card at scale 1 and the others at 0.75.
            DMSettings.LastArenaIndex = 1;
            Make<SwipeDetector>();
            var helper = ArenaScroll(out var scroll, out var prev, out var next);
            Engine.Step();
            Assert.Equal(0.5f, scroll.horizontalNormalizedPosition);
            Assert.Equal(new[] { 0.75f, 1f, 0.75f }, Scales(helper));

            // A left swipe moves to index 2, position 2/2 = 1. The next arrow hides on the last
            // card.
            Swipe(new Vector2(300, 200), new Vector2(100, 210));
            Engine.Seconds(0.5f);
            Assert.Equal((1f, false), (scroll.horizontalNormalizedPosition, next.gameObject.activeSelf));
            Assert.Equal(new[] { 0.75f, 0.75f, 1f }, Scales(helper));

            // Prev returns to index 1, position 0.5, and the next arrow shows again.
            prev.onClick.Invoke();
            Engine.Seconds(0.5f);
            Assert.Equal((0.5f, true), (scroll.horizontalNormalizedPosition, next.gameObject.activeSelf));
        }

        [Fact]
        public void ArenaScrollIgnoresInputWhileMovingAndStopsAtTheEnds()
        {
            DMSettings.LastArenaIndex = 0;
            var helper = ArenaScroll(out var scroll, out var prev, out var next);
            Engine.Step();
            // At index 0 the prev arrow is hidden.
            Assert.False(prev.gameObject.activeSelf);

            next.onClick.Invoke();
            // The second click falls while the first move is running and is ignored, so after half
            // a second only one step, to 0.5, has happened.
            next.onClick.Invoke();
            Engine.Seconds(0.5f);
            Assert.Equal(0.5f, scroll.horizontalNormalizedPosition);

            // The first Next reaches the end at position 1. The second one has nowhere to go, and
            // the last card stays at full scale.
            for (int i = 0; i < 2; i++)
            {
                helper.Next();
                Engine.Seconds(0.5f);
            }
            Assert.Equal((1f, new Vector3(1, 1, 1)), (scroll.horizontalNormalizedPosition, helper.transform.GetChild(2).localScale));
        }

        [Fact]
        public void SwipeJoystickTurnsADragIntoClampedAxes()
        {
            var go = new GameObject("Joystick", typeof(RectTransform));
            var joystick = go.AddComponent<MobileSwipeJoystick>();
            joystick.OnDragJoystick = new MobileSwipeJoystick.EventDataJoystick();
            ((RectTransform)go.transform).sizeDelta = new Vector2(200, 200);
            Engine.Step();

            // The drag offset is (300, 400), of length 500. The expected axes 0.6 and 0.8 are that
            // offset divided by its length.
            joystick.OnPointerDown(new PointerEventData(null) { pressPosition = new Vector2(500, 500) });
            joystick.OnDrag(new PointerEventData(null) { position = new Vector2(800, 900) });
            Assert.Equal((0.6f, 0.8f), (Round(CrossPlatformInputManager.GetAxis("Horizontal")), Round(CrossPlatformInputManager.GetAxis("Vertical"))));

            joystick.OnPointerUp(new PointerEventData(null));
            // Releasing the pointer returns the axis to zero.
            Assert.Equal(0f, CrossPlatformInputManager.GetAxis("Horizontal"));
        }

        static float Round(float value)
        {
            // Rounding to three decimals keeps float noise from failing the exact comparison.
            return (float)System.Math.Round(value, 3);
        }

        [Fact]
        public void SlowMotionHoldsTheLowestLimitUntilAllAreRemoved()
        {
            var container = Engine.Build(() =>
            {
                var c = Make<TimeScaleLimitContainer>();
                // The container is disabled while it is built, so its limit is only added when the
                // test enables it.
                c.enabled = false;
                return c;
            });
            var endOfBattle = new TimeScaleLimit(0.5f);
            TimeScaleManager.Add(endOfBattle);
            // With a single limit, the time scale follows it: 0.5.
            Assert.Equal(0.5f, Time.timeScale);

            container.enabled = true;
            // With limits of 0.5 and 0.3 active, the lowest one, 0.3, sets the time scale.
            Assert.Equal(0.3f, Time.timeScale);
            // Removing null is expected to leave both limits in place; disabling the container
            // then removes its 0.3.
            TimeScaleManager.Remove(null);
            container.enabled = false;
            Assert.Equal(0.5f, Time.timeScale);
            TimeScaleManager.Remove(endOfBattle);
            // With no limits left, the time scale returns to 1.
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void FpsWatcherReportsAfterAWholeSecond()
        {
            Make<FpsWatcher>();
            Engine.Seconds(0.5f);
            // Half a second is less than the whole second the watcher needs before reporting.
            Assert.False(FpsWatcher.Availible);

            Engine.Seconds(1f);
            Assert.True(FpsWatcher.Availible);
            // The precision argument 1 compares the values rounded to one decimal place.
            Assert.Equal(50f, FpsWatcher.AverageFps, 1);
            Assert.Equal(50f, FpsWatcher.SecondMinFps, 1);
        }

        [Fact]
        public void ExampleScrollViewShowsItsCellsAndCentresAPressedOne()
        {
            var view = Engine.Build(() =>
            {
                // One cell serves as the template; the view is expected to show three cells from
                // it.
                var v = new GameObject("ScrollView", typeof(RectTransform)).AddComponent<Example02ScrollView>();
                var cell = new GameObject("Cell", typeof(RectTransform));
                cell.transform.SetParent(v.transform);
                var example = cell.AddComponent<Example02ScrollViewCell>();
                Set(example, "message", new GameObject("Message", typeof(RectTransform)).AddComponent<Text>());
                Set(example, "image", cell.AddComponent<Image>());
                Set(example, "button", cell.AddComponent<Button>());
                ((Component)Get(example, "message")).transform.SetParent(cell.transform);
                Set(v, "cellBase", cell);
                Set(v, "scrollPositionController", v.gameObject.AddComponent<ScrollPositionController>());
                Set(Make<Example02Scene>(), "scrollView", v);
                return v;
            });
            Engine.Step();
            var shown = view.GetComponentsInChildren<Example02ScrollViewCell>().Select(c => ((Text)Get(c, "message")).text).ToArray();
            Assert.Equal(new[] { "Cell 0", "Cell 1", "Cell 2" }, shown);

            var third = view.GetComponentsInChildren<Example02ScrollViewCell>().Single(c => c.DataIndex == 2);
            ((Button)Get(third, "button")).onClick.Invoke();
            Engine.Seconds(1f);
            // After pressing the cell with data index 2 and waiting a second, the cell at local y
            // 0 is expected to be "Cell 2", colored differently from the others.
            var middle = view.GetComponentsInChildren<Example02ScrollViewCell>().Single(c => c.transform.localPosition.y == 0f);
            Assert.Equal("Cell 2", ((Text)Get(middle, "message")).text);
            Assert.NotEqual(((Image)Get(view.GetComponentsInChildren<Example02ScrollViewCell>().First(c => c != middle), "image")).color, ((Image)Get(middle, "image")).color);
        }

        static object Get(object target, string field)
        {
            // DeclaredOnly finds only fields declared on that exact type, so the loop climbs base
            // types. It returns null when no type declares the field.
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
                if (f != null) return f.GetValue(target);
            }
            return null;
        }
    }
}
