/*
 * Applies the saved music and effect levels to their mixers at startup. Each level v (default 1)
 * becomes -(v-1)^4*80 dB: v=1 gives 0 dB, v=0.5 gives -5 dB, v=0 gives -80 dB.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Sets audio enable property on game start
/// </summary>
public class AudioSetterOnStart : MonoBehaviour 
{
	[SerializeField]
	AudioMixerGroup _musicMixer = null;
	[SerializeField]
	AudioMixerGroup _effectMixer;

	public const string _musicSaveString = "_musicSaveString";
	public const string _effectSaveString = "_effectSaveString";

	void Start () 
	{
		_musicMixer.audioMixer.SetFloat("musicVolume",-Mathf.Pow(PlayerPrefs.GetFloat(_musicSaveString,1)-1,4)*80);

		_effectMixer.audioMixer.SetFloat("effectVolume",-Mathf.Pow(PlayerPrefs.GetFloat(_effectSaveString,1)-1,4)*80);
	}

	void Update () 
	{

	}
}
