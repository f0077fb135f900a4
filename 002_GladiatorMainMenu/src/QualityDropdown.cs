/*
 * Fills the attached Dropdown with the localized name of each quality level and shows the saved
 * choice. ChangeValue stores the picked index, which QualitySettingsParam then broadcasts.
 */
using UnityEngine;
using UnityEngine.UI;

public class QualityDropdown : MonoBehaviour
{
    void Start()
    {
        var dropdown = GetComponent<Dropdown>();

        foreach (var qualityLevel in QualitySettings.names)
            dropdown.options.Add(new Dropdown.OptionData(XLocalization.Get(qualityLevel + "Quality")));

        dropdown.value = QualitySettingsParam.SavedQualitySetting;
        dropdown.RefreshShownValue();
    }

    public void ChangeValue(int id)
    {
        QualitySettingsParam.SavedQualitySetting = id;
    }
}
