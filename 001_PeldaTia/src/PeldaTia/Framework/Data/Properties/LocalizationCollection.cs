/*
 * Maps one key to per-culture texts held as culture and text pairs. InitComponent replaces the
 * list with six placeholder entries, and both lookups scan for the first pair whose culture
 * matches.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PeldaTia.Framework.Data.Properties
{
    [System.Serializable]
    public class LocalizationCollection
    {
        [UnityEngine.SerializeField]
        private string key;
        [UnityEngine.SerializeField]
        private List<LocalizationProperty> localizations = new List<LocalizationProperty>(6);

        /// <summary>
        /// Capacity 6 only reserves room; the list starts empty until InitComponent fills it.
        /// </summary>
        public LocalizationCollection()
        {
            localizations = new List<LocalizationProperty>(6);
        }

        public string Key
        {
            get { return key; }
            set { key = value; }
        }

        public List<LocalizationProperty> Localizations
        {
            get
            {
                return localizations;
            }
        }

        public void InitComponent()
        {
            // Discards any existing texts before adding the six entries.
            localizations = new List<LocalizationProperty>(6);
            for (int i = 0; i < 6; i++)
            {
                localizations.Add(new LocalizationProperty());
            }

            // Fixed order: Ru, En, De, Fr, It and Sp at positions 0 to 5, each with placeholder
            // text meant to be overwritten.
            localizations[0].First = Cultures.Ru;
            localizations[0].Second = "Empty Ru text";

            localizations[1].First = Cultures.En;
            localizations[1].Second = "Empty En text";

            localizations[2].First = Cultures.De;
            localizations[2].Second = "Empty De text";

            localizations[3].First = Cultures.Fr;
            localizations[3].Second = "Empty Fr text";

            localizations[4].First = Cultures.It;
            localizations[4].Second = "Empty It text";

            localizations[5].First = Cultures.Sp;
            localizations[5].Second = "Empty Sp text";
        }

        public string GetTextByCulture(Cultures culture)
        {
            foreach (LocalizationProperty localization in localizations)
            {
                if (localization.First.Equals(culture))
                {
                    return localization.Second;
                }
            }

            // A culture with no entry yields an empty string, the same result the controller gives
            // for an unknown key.
            return string.Empty;
        }

        public string GetTextByCulture(int cultureIndex)
        {
            foreach (LocalizationProperty localization in localizations)
            {
                // The integer is cast to the culture enum, so it matches by enum value, not by
                // list position.
                if (localization.First.Equals((Cultures)cultureIndex))
                {
                    return localization.Second;
                }
            }

            return string.Empty;
        }
    }
}
