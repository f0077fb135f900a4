/*
 * Keeps the quality choice in PlayerPrefs with an in-memory cache, where -1 means automatic.
 * Setting it saves the value and raises OnQualityChanged.
 */
using System;
using UnityEngine;

public class QualitySettingsParam
{
    const string savedParamName = "QualitySettings";

    public static event Action<int> OnQualityChanged;

    static int _savedQualitySetting = -1;

    public static int SavedQualitySetting
    {
        get
        {
            // A negative cache rereads PlayerPrefs on every get, so an automatic value is never
            // cached.
            if (_savedQualitySetting < 0)
                _savedQualitySetting = PlayerPrefs.GetInt(savedParamName, -1);
            return _savedQualitySetting;
        }
        set
        {
            PlayerPrefs.SetInt(savedParamName, value);
            _savedQualitySetting = value;
            if (OnQualityChanged != null)
                OnQualityChanged(value);
        }
    }
}
