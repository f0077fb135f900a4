/*
 * Each frame, sets the attached SoftMaskScript's CutOff to the fraction of the button's cooldown
 * that has elapsed, so the mask follows the cooldown.
 */
using UnityEngine;

namespace UnityEngine.UI.Extensions.Examples
{
    /// <summary>
    /// Cooldown effect soft alpha uimask.
    /// This will update the softalpha uimask attached to this image
    /// to be the same value as the buttons cooldown
    /// </summary>
    [RequireComponent(typeof(SoftMaskScript))]
    public class CooldownEffect_SAUIM : MonoBehaviour
    {
        /// <summary>
        /// The cooldown to check against.
        /// </summary>
        public CooldownButton cooldown;
        private SoftMaskScript sauim;


        /// <summary>
        /// Start this instance.
        /// </summary>
        void Start()
        {
            if (cooldown == null)
            {
                Debug.LogError("Missing Cooldown Button assignment");
            }

            sauim = this.GetComponent<SoftMaskScript>();
        }

        void Update()
        {
            // Mathf.Lerp clamps its factor to 0..1, so CutOff stays in that range; with 1.5 s
            // elapsed of a 3 s timeout, it is 0.5.
            sauim.CutOff = Mathf.Lerp(0.0f, 1.0f, cooldown.CooldownTimeElapsed / cooldown.CooldownTimeout);
        }
    }

}
