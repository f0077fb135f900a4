/*
 * Backs a settings menu with sensitivity and camera-angle sliders and mute toggles for music and
 * effects. Start loads their values from PlayerPrefs and then subscribes, and every change writes
 * them back. Slider changes are also pushed into the camera components in the scene if they exist,
 * and toggle changes set the mixer volumes directly. The audio keys match the ones
 * AudioSetterOnStart reads at startup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class GladiatorMenuSetting : MonoBehaviour
{
	public AudioMixerGroup 	MusicMixer;
	public AudioMixerGroup 	EffectMixer;

	public Slider 				SensitivitySlider;
	public Slider 				CameraAngleSlider;

	public Toggle 				MusicToggle;
	public Toggle 				EffectsToggle;

	const string _sensitivitySaveString = "_sensitivity";
	const string _cameraAngleSaveString = "_cameraAngle";
	const string _musicSaveString = "_musicSaveString";
	const string _effectSaveString = "_effectSaveString";
	void Start () 
	{
		SensitivitySlider.value = PlayerPrefs.GetFloat(_sensitivitySaveString,1);
		CameraAngleSlider.value = PlayerPrefs.GetFloat(_cameraAngleSaveString,1);

		// A toggle is on when its sound is muted. A stored level below 0.1 counts as muted, and
		// this class only writes 0 or 1. The toggle's Image is hidden while it is on.
		MusicToggle.isOn = PlayerPrefs.GetFloat(_musicSaveString,1) < 0.1f;
		EffectsToggle.isOn = PlayerPrefs.GetFloat(_effectSaveString,1) < 0.1f;

		MusicToggle.GetComponent<Image>().enabled = !MusicToggle.isOn;
		EffectsToggle.GetComponent<Image>().enabled = !EffectsToggle.isOn;

		SensitivitySlider.onValueChanged.AddListener(OnValueChange);
		CameraAngleSlider.onValueChanged.AddListener(OnValueChange);

		MusicToggle.onValueChanged.AddListener(OnToggled);
		EffectsToggle.onValueChanged.AddListener(OnToggled);
	}

	void OnDestroy()
	{
		SensitivitySlider.onValueChanged.RemoveListener(OnValueChange);
		CameraAngleSlider.onValueChanged.RemoveListener(OnValueChange);
	}

	/// <summary>
	/// Both sliders share this handler, so the argument is ignored and both values are saved on
	/// every change.
	/// </summary>
	void OnValueChange(float vol)
	{
		PlayerPrefs.SetFloat(_sensitivitySaveString,SensitivitySlider.value);
		PlayerPrefs.SetFloat(_cameraAngleSaveString,CameraAngleSlider.value);

		var checker = FindObjectOfType<TPC_Controller.CameraAutoOffseter>();
		if(checker != null)
		{
			checker.RepositionOffsets();
		}

		var turner = FindObjectOfType<TPC_Controller.CameraTurner>();
		if(turner != null)
		{
			turner.Sensitivity = SensitivitySlider.value;
		}
	}

	void OnToggled(bool tog)
	{
		PlayerPrefs.SetFloat(_musicSaveString,MusicToggle.isOn?0:1);
		PlayerPrefs.SetFloat(_effectSaveString,EffectsToggle.isOn?0:1);

		MusicMixer.audioMixer.SetFloat("musicVolume",MusicToggle.isOn?-80:0);
		EffectMixer.audioMixer.SetFloat("effectVolume",EffectsToggle.isOn?-80:0);

		MusicToggle.GetComponent<Image>().enabled = !MusicToggle.isOn;
		EffectsToggle.GetComponent<Image>().enabled = !EffectsToggle.isOn;

	}

}
