// The host: plays the engine's part for the start. It registers the scenes, points the server stand-in at its
// settings, starts the country lookup stand-in, loads scene 0 and runs frames, printing the log.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using PlayFab;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Program
    {
        static float hintShownAt = -1f;

        // What a new player does on the way to the main menu: accepts the GDPR dialog, then follows the tutorial's
        // hints (attack when the attack button shows, after reading the hint; swipe the joystick when it shows).
        static void PlayAsThePlayer()
        {
            var gdpr = GameObject.Find("LoaderCanvas/Gdpr/GdprPanel/Accept");
            if (gdpr != null)
            {
                Console.WriteLine("[host] the player accepts the GDPR dialog");
                gdpr.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            }
            var tutorial = UnityEngine.Object.FindObjectOfType<TutorialInitializer>();
            if (tutorial == null) return;
            bool attack = tutorial.AttackButton.gameObject.activeSelf;
            if (!attack && !tutorial.MoveJoystick.activeSelf) return;
            if (hintShownAt < 0f) hintShownAt = Time.unscaledTime;
            if (Time.unscaledTime - hintShownAt < 5f) return;
            hintShownAt = -1f;
            if (attack)
            {
                Console.WriteLine("[host] the player presses attack");
                tutorial.AttackButton.onClick.Invoke();
            }
            else
            {
                Console.WriteLine("[host] the player swipes the joystick");
                var joystick = tutorial.MoveJoystick.GetComponent<MobileSwipeJoystick>();
                joystick.OnPointerDown(new UnityEngine.EventSystems.PointerEventData(null) { pressPosition = Vector2.zero });
                joystick.OnDrag(new UnityEngine.EventSystems.PointerEventData(null) { position = new Vector2(-80, 0) });
            }
        }

        public static int Main(string[] args)
        {
            Application.persistentDataPath = args.Length > 0 ? args[0] : Path.Combine(Environment.CurrentDirectory, "save");
            float seconds = args.Length > 1 ? float.Parse(args[1], System.Globalization.CultureInfo.InvariantCulture) : 15f;
            var titleData = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "title-data.json")));
            foreach (var pair in titleData) PlayFabStandIn.SetTitleData(pair.Key, pair.Value);

            GeoLookupStandIn.Start(args.Length > 2 ? args[2] : "DE");
            UnityEngine.Random.InitState(1);
            Scenes.Register();
            SceneManager.LoadScene(0);
            string scene = null;
            float end = Time.unscaledTime + seconds;
            while (Time.unscaledTime < end && !Engine.QuitRequested)
            {
                Engine.Step();
                PlayAsThePlayer();
                if (SceneManager.GetActiveScene().name != scene)
                {
                    scene = SceneManager.GetActiveScene().name;
                    Console.WriteLine("[host] scene " + scene + " at " + Time.unscaledTime.ToString("0.00") + " s");
                }
            }
            Engine.SendApplicationPause(true);
            Console.WriteLine("[host] stopped in scene " + scene + (Engine.Exceptions.Count > 0 ? ", " + Engine.Exceptions.Count + " exceptions" : ""));
            return Engine.Exceptions.Count > 0 ? 1 : 0;
        }
    }
}
