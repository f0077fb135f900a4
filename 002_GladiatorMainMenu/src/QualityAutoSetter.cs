/*
 * Applies the saved quality level at start and on each change reported by QualitySettingsParam. A
 * negative value means automatic, which picks a level from memory, core count and the number of
 * levels, then stores the result.
 */
using UnityEngine;

public class QualityAutoSetter : MonoBehaviour
{
    void Start()
    {
        QualitySettingsParam.OnQualityChanged += OnQualityChanged;
        OnQualityChanged(QualitySettingsParam.SavedQualitySetting);
    }

    private void OnDestroy()
    {
        QualitySettingsParam.OnQualityChanged -= OnQualityChanged;
    }

    void OnQualityChanged(int index)
    {
        index = Mathf.Clamp(index, -1, QualitySettings.names.Length);

        if (index >= 0)
            QualitySettings.SetQualityLevel(index);
        else
            AutoSet();
    }

    void AutoSet()
    {
        // Example: with 3000 MB of memory, 4 cores and 4 levels, the result is level 2. Under 1000
        // MB always gives level 0.
        if (SystemInfo.systemMemorySize < 1000 || QualitySettings.names.Length == 1)
            QualitySettings.SetQualityLevel(0);
        else if (SystemInfo.processorCount < 4 || QualitySettings.names.Length == 2)
            QualitySettings.SetQualityLevel(1);
        else if (SystemInfo.processorCount < 6 || QualitySettings.names.Length == 3)
            QualitySettings.SetQualityLevel(2);
        else
            QualitySettings.SetQualityLevel(3);
        // On iPhone the top level replaces the choice made above.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            QualitySettings.SetQualityLevel(QualitySettings.names.Length - 1);
        // Storing the level raises OnQualityChanged again with a non-negative index, which only
        // sets that level.
        QualitySettingsParam.SavedQualitySetting = QualitySettings.GetQualityLevel();
    }
}
