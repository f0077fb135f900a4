/*
 * Copies the input field's text into the radial slider, either as a float Value or as an integer
 * Angle; text that fails to parse sets 0.
 */
using UnityEngine;

namespace UnityEngine.UI.Extensions.Examples
{
	public class UpdateRadialValue : MonoBehaviour
	{
		public InputField input;
		public RadialSlider slider;

		void Start()
		{

		}

		public void UpdateSliderValue()
		{
			float newVal;
			float.TryParse(input.text, out newVal);
			slider.Value = newVal;
		}

		public void UpdateSliderAndle()
		{
			int newVal;
			int.TryParse(input.text, out newVal);
			slider.Angle = newVal;
		}
	}
}
