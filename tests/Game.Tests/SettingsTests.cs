/*
 * Drives the settings window, the saved sound and quality settings and the graphic optimizator
 * through the engine. PlayerPrefs, the audio mixers, QualitySettings and the screen are the shared
 * state that the checks read. Before each test the constructor resets the private static saved
 * quality to -1 and sets 4096 MB of memory and Android, and Dispose sets memory and platform back,
 * so a test that changes them does not affect the next one. QualityScreen and SettingsWindow build
 * the UI pieces that the tests then click, slide or read.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Job 36: the settings window, sound and quality settings, the graphic optimizator and the screen that never sleeps.
    public class SettingsTests : EngineTest
    {
        public SettingsTests()
        {
            // The field is private, so reflection is used. The second half of
            // QualityIsChosenByTheDeviceUntilOneIsSaved does the same reset before it reads
            // PlayerPrefs again.
            typeof(QualitySettingsParam).GetField("_savedQualitySetting", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, -1);
            SystemInfo.systemMemorySize = 4096;
            Application.platform = RuntimePlatform.Android;
        }

        public override void Dispose()
        {
            Application.platform = RuntimePlatform.Android;
            SystemInfo.systemMemorySize = 4096;
            base.Dispose();
        }

        static AudioMixerGroup Group()
        {
            // Each group gets its own mixer, so the music and effect volumes can be read
            // separately.
            return new AudioMixerGroup { audioMixer = new AudioMixer() };
        }

        /// <summary>
        /// Creates the auto setter and a dropdown wired to QualityDropdown.ChangeValue, then steps
        /// once. After that, changing dropdown.value reaches ChangeValue.
        /// </summary>
        static QualityAutoSetter QualityScreen(out Dropdown dropdown)
        {
            var setter = Make<QualityAutoSetter>();
            dropdown = Make<Dropdown>("QualityDropdown");
            var quality = dropdown.gameObject.AddComponent<QualityDropdown>();
            dropdown.onValueChanged.AddListener(quality.ChangeValue);
            Engine.Step();
            return setter;
        }

        /// <summary>
        /// Builds the window inside Engine.Build with both mixers, two sliders and two toggles
        /// whose images show their state.
        /// </summary>
        static GladiatorMenuSetting SettingsWindow(AudioMixerGroup music, AudioMixerGroup effects)
        {
            return Engine.Build(() =>
            {
                var s = Make<GladiatorMenuSetting>();
                (s.MusicMixer, s.EffectMixer) = (music, effects);
                (s.SensitivitySlider, s.CameraAngleSlider) = (Make<Slider>(), Make<Slider>());
                (s.MusicToggle, s.EffectsToggle) = (Make<Image>().gameObject.AddComponent<Toggle>(), Make<Image>().gameObject.AddComponent<Toggle>());
                return s;
            });
        }

        [Fact]
        public void SettingsWindowSavesAndAppliesItsSlidersAndToggles()
        {
            // Effects are saved as 0 in advance, while music has no saved value in this test.
            PlayerPrefs.SetFloat(AudioSetterOnStart._effectSaveString, 0);
            AudioMixerGroup music = Group(), effects = Group();
            var offseter = Make<TPC_Controller.CameraAutoOffseter>();
            var turner = Make<TPC_Controller.CameraTurner>();
            var settings = SettingsWindow(music, effects);
            Engine.Step();
            // On start the sensitivity slider reads 1, the music toggle is off with its image
            // shown, and the effects toggle is on with its image hidden.
            Assert.Equal((1f, false, true, true, false), (settings.SensitivitySlider.value, settings.MusicToggle.isOn, settings.MusicToggle.GetComponent<Image>().enabled, settings.EffectsToggle.isOn, settings.EffectsToggle.GetComponent<Image>().enabled));

            // Clicking the music toggle and moving both sliders must take effect at once: both
            // mixers read -80, the music toggle image hides, and all the values are saved.
            settings.MusicToggle.OnPointerClick(new PointerEventData(null));
            settings.SensitivitySlider.value = 0.4f;
            settings.CameraAngleSlider.value = 0.5f;
            music.audioMixer.GetFloat("musicVolume", out float musicVolume);
            effects.audioMixer.GetFloat("effectVolume", out float effectVolume);
            Assert.Equal((-80f, -80f, false), (musicVolume, effectVolume, settings.MusicToggle.GetComponent<Image>().enabled));
            Assert.Equal((0f, 0.4f, 0.5f), (PlayerPrefs.GetFloat(AudioSetterOnStart._musicSaveString), PlayerPrefs.GetFloat("_sensitivity"), PlayerPrefs.GetFloat("_cameraAngle")));
            // A camera angle of 0.5 moves the offseter to (0, 1.5, -4), and the turner takes the
            // new sensitivity.
            Assert.Equal((0.4f, new Vector3(0, 1.5f, -4)), (turner.Sensitivity, offseter.transform.localPosition));

            // A turner created later reads the saved 0.4 when it starts.
            var nextBattle = Make<TPC_Controller.CameraTurner>();
            Engine.Step();
            Assert.Equal(0.4f, nextBattle.Sensitivity);
        }

        [Fact]
        public void SavedSoundAndQualityAreAppliedAndTheDropdownChangesQuality()
        {
            // Music saved as 0 must be muted at -80, while effects, with nothing saved, stay at 0.
            PlayerPrefs.SetFloat(AudioSetterOnStart._musicSaveString, 0);
            AudioMixerGroup music = Group(), effects = Group();
            Engine.Build(() =>
            {
                var setter = Make<AudioSetterOnStart>();
                Set(setter, "_musicMixer", music);
                Set(setter, "_effectMixer", effects);
            });
            Make<ScreenNoSleep>();
            // With 512 MB of memory on Android, the quality setter must pick level 0.
            SystemInfo.systemMemorySize = 512;
            QualityScreen(out var dropdown);

            music.audioMixer.GetFloat("musicVolume", out float musicVolume);
            effects.audioMixer.GetFloat("effectVolume", out float effectVolume);
            Assert.Equal((-80f, 0f), (musicVolume, effectVolume));
            Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
            Assert.Equal(0, QualitySettings.GetQualityLevel());
            Assert.Equal(new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" }, dropdown.options.Select(o => o.text));

            // Setting the dropdown to 3 changes the quality level and saves it under
            // QualitySettings.
            dropdown.value = 3;
            Assert.Equal(3, QualitySettings.GetQualityLevel());
            Assert.Equal(3, PlayerPrefs.GetInt("QualitySettings"));
        }

        [Fact]
        public void QualityIsChosenByTheDeviceUntilOneIsSaved()
        {
            // On iPhone, with nothing saved, the highest quality level is chosen and also stored
            // as the saved setting.
            Application.platform = RuntimePlatform.IPhonePlayer;
            QualityScreen(out _);
            Assert.Equal(QualitySettings.names.Length - 1, QualitySettings.GetQualityLevel());
            Assert.Equal(QualitySettings.names.Length - 1, QualitySettingsParam.SavedQualitySetting);

            // After a reset, a 1 saved in PlayerPrefs wins over the device choice and is shown in
            // the dropdown.
            Engine.Reset();
            typeof(QualitySettingsParam).GetField("_savedQualitySetting", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, -1);
            PlayerPrefs.SetInt("QualitySettings", 1);
            QualityScreen(out var dropdown);
            Assert.Equal(1, QualitySettings.GetQualityLevel());
            Assert.Equal(1, dropdown.value);
        }

        [Fact]
        public void GraphicOptimizatorTurnsRenderingDownWhileEnabled()
        {
            var camera = Make<Camera>();
            var sun = Make<Light>();
            var scenery = new GameObject("Scenery");
            // The optimizator is built disabled, with one name that exists in the scene and one
            // that does not.
            var optimizator = Engine.Build(() =>
            {
                var o = Make<GraphicOptimizator>();
                o.enabled = false;
                Set(o, "_hideObjects", new[] { "Scenery", "Missing" });
                return o;
            });

            // Enabling it turns the camera off, hides Scenery, removes shadows, clears to a solid
            // color and caps the frame rate at 60, and the missing name must not stop any of this.
            optimizator.enabled = true;
            Assert.Equal((false, false, LightShadows.None, CameraClearFlags.SolidColor, 60), (camera.enabled, scenery.activeSelf, sun.shadows, camera.clearFlags, Application.targetFrameRate));

            // Disabling it brings back the camera and Scenery, soft shadows, the skybox and a
            // frame rate of -1, which leaves it uncapped.
            optimizator.enabled = false;
            Assert.Equal((true, true, LightShadows.Soft, CameraClearFlags.Skybox, -1), (camera.enabled, scenery.activeSelf, sun.shadows, camera.clearFlags, Application.targetFrameRate));
        }
    }
}
