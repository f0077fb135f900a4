/*
 * Exercises small gameplay and debug components inside the test engine: gravity effectors and
 * ragdoll gravity, animator-driven sword hiding, a follow camera, a cutscene, delayed caption text
 * and two logging behaviours. The constructor subscribes OnLog to Debug.LogWritten, so every
 * message logged during a test lands in the shared log list. Dispose unsubscribes that handler
 * before the base teardown. Each test builds objects with Make, Set or Engine.Build, advances time
 * with Engine.Step, Frames, Seconds or RunUntil, and then checks the resulting state.
 */
using System.Collections.Generic;
using DZ_Cutscenes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Job 26: gravity effectors, weapon hiding, camera follow, cutscenes, text appearing, debug loggers.
    public class SmallBehavioursTests : EngineTest
    {
        /// <summary>
        /// Holds the text of every message logged while this test runs; the scene-loaded and click
        /// tests search it.
        /// </summary>
        readonly List<string> log = new List<string>();

        public SmallBehavioursTests()
        {
            Debug.LogWritten += OnLog;
        }

        public override void Dispose()
        {
            // Unsubscribing first keeps a finished test's handler from adding messages to later
            // tests' lists.
            Debug.LogWritten -= OnLog;
            base.Dispose();
        }

        void OnLog(string text, LogType type)
        {
            log.Add(text);
        }

        /// <summary>
        /// Passes when the straight-line distance between the vectors is under tolerance; the
        /// failure message prints both vectors, e.g. "(0.5, 3.0, 0.2) != (...)".
        /// </summary>
        static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f)
        {
            Assert.True(Vector3.Distance(expected, actual) < tolerance, expected + " != " + actual);
        }

        [Fact]
        public void Ragdoll_FallsInGlobalFieldInsteadOfBuiltInGravity()
        {
            var ragdoll = new GameObject("ragdoll", typeof(Rigidbody));
            var arm = new GameObject("arm", typeof(Rigidbody), typeof(AddGlobalGravityEffect));
            arm.transform.SetParent(ragdoll.transform);
            // The arm already carries an AddGlobalGravityEffect when the ragdoll component is
            // added; the Single check below shows that no second one is added to it.
            ragdoll.AddComponent<AddGlobalGravityOnRagdoll>();
            var effector = Make<GravityEffector>();
            effector.transform.position = new Vector3(2f, 0f, 0f);
            var body = ragdoll.GetComponent<Rigidbody>();

            Engine.Frames(5);

            Assert.Single(arm.GetComponents<AddGlobalGravityEffect>());
            Assert.False(body.useGravity);
            // The effector sits at x = 2, so its pull gives the ragdoll's root body a positive x
            // velocity even though built-in gravity is switched off.
            Assert.True(body.velocity.x > 0f);

            // With no active effector the global field is Physics.gravity alone, so over 3 fixed
            // steps the velocity must grow by exactly Physics.gravity × 3 × fixedDeltaTime.
            effector.enabled = false;
            var before = body.velocity;
            Engine.Frames(3);
            Near(before + Physics.gravity * (3 * Time.fixedDeltaTime), body.velocity);
        }

        [Fact]
        public void GetGravity_AddsPullOfEffectorsInsideTheirRadiusOnly()
        {
            Make<GravityEffector>().transform.position = new Vector3(0f, 0f, 2f);
            Make<GravityEffector>().transform.position = new Vector3(15f, 0f, 0f);

            // Only the effector 2 units away counts: the test expects 6.67 × 9 / 4 ≈ 15.0 added
            // along +z on top of Physics.gravity, while the one 15 units away lies outside its
            // radius and adds nothing.
            Near(Physics.gravity + new Vector3(0f, 0f, 6.67f * 9f / 4f), GlobalGravity.GetGravity(Vector3.zero));
        }

        [Fact]
        public void AlignTransformByVector_TurnsUpAgainstGravityAndKeepsHeadingPlusDelta()
        {
            var walker = new GameObject("walker").transform;
            walker.rotation = Quaternion.Euler(0f, -90f, 0f);

            // A gravity of (0, -5, 0) turns up to +y; the heading from yaw -90 keeps forward on
            // -x, so only the direction of the vector matters, not its length.
            GlobalGravity.AlignTransformByVector(walker, new Vector3(0f, -5f, 0f), 0f);
            Near(Vector3.up, walker.up);
            Near(Vector3.left, walker.forward);

            // A delta of 90 turns the heading by 90° about up: yaw goes from -90 to 0, so forward
            // moves from -x to +z.
            GlobalGravity.AlignTransformByVector(walker, Vector3.down, 90f);
            Near(Vector3.forward, walker.forward);
        }

        [Fact]
        public void Sword_ShowsInTaggedStatesAndHidesWhileSheathed()
        {
            var animator = new GameObject("gladiator").AddComponent<Animator>();
            var sheathe = ScriptableObject.CreateInstance<HidingMachineBehaviour>();
            // With this value set to 0.5, the checks below see the sword still shown 0.4 s into
            // Sheathe and hidden by 0.6 s.
            Set(sheathe, "t", 0.5f);
            Set(sheathe, "meshName", "Sword");
            animator.AddState("Idle", null);
            // Attack and Sheathe both carry the tag WeaponHide watches; only Sheathe also carries
            // the hiding behaviour.
            animator.AddState("Attack", "weapon");
            animator.AddState("Sheathe", "weapon", sheathe);
            var sword = new GameObject("Sword", typeof(SkinnedMeshRenderer), typeof(HiderInTime));
            var hide = sword.AddComponent<WeaponHide>();
            Set(hide, "animator", animator);
            Set(hide, "tag", "weapon");
            var mesh = sword.GetComponent<SkinnedMeshRenderer>();

            animator.Play("Idle");
            Engine.Step();
            // Idle has no tag, so the sword mesh is off.
            Assert.False(mesh.enabled);
            animator.Play("Attack");
            Engine.Step();
            Assert.True(mesh.enabled);

            animator.Play("Sheathe");
            Engine.Seconds(0.4f);
            Assert.True(mesh.enabled);
            Engine.Seconds(0.2f);
            Assert.False(mesh.enabled);

            // Leaving the hidden state through Idle and going straight to Attack shows the sword
            // again on the next step.
            animator.Play("Idle");
            animator.Play("Attack");
            Engine.Step();
            Assert.True(mesh.enabled);

            // Drawn again before the hide delay runs out: the sword stays shown.
            animator.Play("Sheathe");
            Engine.Seconds(0.2f);
            // Switching to Attack 0.2 s into Sheathe means the 0.5 s wait runs well past the point
            // where the hide would have fired.
            animator.Play("Attack");
            Engine.Seconds(0.5f);
            Assert.True(mesh.enabled);
        }

        [Fact]
        public void CameraController_EasesTowardPlayerPlusOffsetAtItsHeight()
        {
            var player = new GameObject("player");
            player.transform.position = new Vector3(10f, 0f, 4f);
            var camera = Make<CameraController>();
            camera.player = player;
            camera.offsetZ = -2f;
            // Only x and z follow the player, so the camera's height of 3 stays fixed through both
            // checks.
            camera.transform.position = new Vector3(0f, 3f, 0f);

            Engine.Step();
            // Gap (5, 2) over maximumDistance 2, at playerVelocity 10 for one 0.02 s frame.
            Near(new Vector3(0.5f, 3f, 0.2f), camera.transform.position);

            // After 3 s the easing has closed the gap and the camera rests at (5, 3, 2) to within
            // 0.01.
            Engine.Seconds(3f);
            Near(new Vector3(5f, 3f, 2f), camera.transform.position, 0.01f);
        }

        [Fact]
        public void Cutscene_SwitchesSceneOffForItsDurationThenRestoresIt()
        {
            var mainCamera = Make<Camera>("Main Camera");
            var listener = mainCamera.gameObject.AddComponent<AudioListener>();
            var hud = Make<Canvas>("HUD");
            // The HUD is off before the cutscene starts; the last check shows the cutscene leaves
            // it off afterwards rather than forcing it on.
            hud.enabled = false;
            Cutscene cutscene = null;
            Camera ownCamera = null;
            Button skip = null;
            // The camera, comix animator and skip button are all created inside one Build call as
            // children of the cutscene, with the skip button wired into its private field.
            Engine.Build(() =>
            {
                cutscene = Make<Cutscene>();
                ownCamera = Make<Camera>("cutsceneCamera");
                ownCamera.transform.SetParent(cutscene.transform);
                new GameObject("comix", typeof(Animator), typeof(TextAnimatorController)).transform.SetParent(cutscene.transform);
                skip = Make<Button>("skip");
                skip.transform.SetParent(cutscene.transform);
                Set(cutscene, "skipButton", skip);
            });
            bool ended = false;
            cutscene.OnCutsceneDisabled += () => ended = true;

            // Straight after building, the main camera and its listener are off, the cutscene's
            // own camera is on and the skip button is hidden.
            Assert.False(mainCamera.enabled);
            Assert.False(listener.enabled);
            Assert.True(ownCamera.enabled);
            Assert.False(skip.gameObject.activeSelf);

            // The skip button shows up while the cutscene still exists and before 1.1 s of game
            // time have passed.
            Assert.True(Engine.RunUntil(() => skip.gameObject.activeSelf));
            Assert.True(cutscene != null && Time.time < 1.1f);

            // 4.5 s later the cutscene object is destroyed (Unity's null check),
            // OnCutsceneDisabled has fired and the main camera and listener are back on.
            Engine.Seconds(4.5f);
            Assert.True(cutscene == null);
            Assert.True(ended);
            Assert.True(mainCamera.enabled);
            Assert.True(listener.enabled);
            Assert.False(hud.enabled);
        }

        [Fact]
        public void TextAppearer_ShowsTextOnceTheAnimationIsNearlyDone()
        {
            TextAnimatorController comix = null;
            Text caption = null;
            Engine.Build(() =>
            {
                comix = new GameObject("comix", typeof(Animator)).AddComponent<TextAnimatorController>();
                caption = Make<Text>("caption");
                var appearer = caption.gameObject.AddComponent<TextAppearer>();
                Set(appearer, "textAnimatorController", comix);
                Set(appearer, "textToShowAfterAnimation", caption);
            });
            // The caption starts hidden; between 0.9 s and 1.0 s the appearer turns it on.
            Assert.False(caption.enabled);

            Engine.Seconds(0.9f);
            Assert.False(caption.enabled);
            Engine.Seconds(0.1f);
            Assert.True(caption.enabled);

            // The caption is hidden by hand and Page2 is played; after 1.2 s it is still hidden,
            // so the appearer does not show it again here.
            caption.enabled = false;
            comix.GetComponent<Animator>().Play("Page2");
            Engine.Seconds(1.2f);
            Assert.False(caption.enabled);
        }

        [Fact]
        public void SceneLoadedDebugger_LogsTheLoadedScenesName()
        {
            // Registers build index 90 under the name DebugArena with a builder that only makes a
            // SceneLoadedDebugger, so loading it by name exercises that debugger's log.
            SceneManager.Register(90, "DebugArena", () => Make<SceneLoadedDebugger>());

            SceneManager.LoadScene("DebugArena");
            Engine.Step();

            Assert.Contains("Scene loaded: DebugArena", log);
        }

        [Fact]
        public void ObjectClicker_LogsOnlyWhenPressedOverItsCollider()
        {
            // The MainCamera tag is set so the click ray can start from this camera.
            Make<Camera>("Main Camera").gameObject.tag = "MainCamera";
            var target = new GameObject("target", typeof(BoxCollider), typeof(ObjectClickerHandler));
            target.transform.position = new Vector3(3f, 0f, 10f);
            // The mouse is at screen centre; the target at x = 3 is off the camera's forward ray,
            // so this press and release log nothing.
            Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);

            Input.Press(KeyCode.Mouse0);
            Engine.Step();
            Input.Release(KeyCode.Mouse0);
            Engine.Step();
            Assert.DoesNotContain("sdlkfklsdnfklndgkl", log);

            // Moved onto the forward line at z = 10, the box collider is now under the cursor and
            // a single press logs the clicker's message.
            target.transform.position = new Vector3(0f, 0f, 10f);
            Input.Press(KeyCode.Mouse0);
            Engine.Step();
            Assert.Contains("sdlkfklsdnfklndgkl", log);
        }
    }
}
