// The host: plays the engine's part for the start. It registers the scenes, points the server stand-in at its
// settings, loads scene 0 and runs frames, printing the log.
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
        public static int Main(string[] args)
        {
            Application.persistentDataPath = args.Length > 0 ? args[0] : Path.Combine(Environment.CurrentDirectory, "save");
            float seconds = args.Length > 1 ? float.Parse(args[1], System.Globalization.CultureInfo.InvariantCulture) : 15f;
            var titleData = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "title-data.json")));
            foreach (var pair in titleData) PlayFabStandIn.SetTitleData(pair.Key, pair.Value);

            Scenes.Register();
            SceneManager.LoadScene(0);
            string scene = null;
            float end = Time.unscaledTime + seconds;
            while (Time.unscaledTime < end && !Engine.QuitRequested)
            {
                Engine.Step();
                var gdpr = GameObject.Find("LoaderCanvas/Gdpr/GdprPanel/Accept");
                if (gdpr != null)
                {
                    Console.WriteLine("[host] the player accepts the GDPR dialog");
                    gdpr.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                }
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
