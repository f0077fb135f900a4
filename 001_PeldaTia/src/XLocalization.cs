/*
 * Loads the localization table lazily on the first Get and indexes its collections by key. Each
 * lookup returns the text for the language named in the static language field, falling back to
 * English when that text is empty.
 */
using System;
using System.Collections.Generic;
using PeldaTia;
using PeldaTia.Framework.Data.Properties;
using UnityEngine;

/// <summary>
/// Localized texts by key from the table in Resources "Localization"; a key without text comes back as it is
/// </summary>
public static class XLocalization
{
    [Serializable]
    private class Table
    {
        public List<LocalizationCollection> localizations = new List<LocalizationCollection>();
    }

    private static readonly string[] languages = { "Russian", "English", "German", "French", "Italian", "Spanish" };
    private static Dictionary<string, LocalizationCollection> texts;

    public static string language = "English";

    public static string Get(string key)
    {
        if (texts == null)
        {
            texts = new Dictionary<string, LocalizationCollection>();
            var asset = Resources.Load<TextAsset>("Localization");
            if (asset != null)
            {
                // When two collections share a key, the later one overwrites the earlier.
                foreach (var collection in JsonUtility.FromJson<Table>(asset.text).localizations)
                {
                    texts[collection.Key] = collection;
                }
            }
        }

        // A null or unknown key returns the key itself. A missing asset leaves the dictionary
        // empty, and it is not loaded again.
        if (key == null || !texts.TryGetValue(key, out var localization))
        {
            return key;
        }

        // The name's index in languages is cast to Cultures, so both orders must match; an unknown
        // name gives index -1, which is raised to 0.
        var text = localization.GetTextByCulture((Cultures)Math.Max(0, Array.IndexOf(languages, language)));
        return string.IsNullOrEmpty(text) ? localization.GetTextByCulture(Cultures.En) : text;
    }
}
