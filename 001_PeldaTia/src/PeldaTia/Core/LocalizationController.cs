/*
 * Registers itself with the game manager as the localizer during setup and resolves text in two
 * steps: GetByCulture finds the collection whose key matches, then asks that collection for the
 * requested culture's text.
 */
using PeldaTia.Framework.Data.Properties;
using System.Collections.Generic;
using UnityEngine;

namespace PeldaTia.Core
{
    [DisallowMultipleComponent]
    public class LocalizationController : MonoBlueprint
    {
        [UnityEngine.SerializeField]
        private List<LocalizationCollection> localizations = new List<LocalizationCollection>();

        public List<LocalizationCollection> Localizations
        {
            get
            {
                return localizations;
            }
        }

        protected override void SetupParams()
        {
            GameManager.Instance.SetLocalizator(this);
        }

        /// <summary>
        /// Returns the first collection with an equal key, so a duplicate key hides any later entry
        /// with the same key; null when none matches.
        /// </summary>
        public LocalizationCollection GetByKey(string key)
        {
            foreach (LocalizationCollection localization in localizations)
            {
                if (localization.Key.Equals(key))
                {
                    return localization;
                }
            }

            return null;
        }

        public string GetByCulture(string key, Cultures culture)
        {
            LocalizationCollection localization = GetByKey(key);

            if (localization != null)
            {
                return localization.GetTextByCulture(culture);
            }

            // An unknown key gives the same empty string as a missing culture.
            return string.Empty;
        }
    }
}
