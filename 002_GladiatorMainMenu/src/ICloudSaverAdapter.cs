using System.Collections.Generic;
using PlayFab.ClientModels;

/// <summary>
/// What the cloud saver saves and where it hands loaded data
/// </summary>
public interface ICloudSaverAdapter
{
    Dictionary<string, string> GetDataToSave();
    Dictionary<string, string> GetPublicDataToSave();
    Dictionary<string, int> GetStatisticsToSave();
    void OnDataLoaded(Dictionary<string, UserDataRecord> data);
    void OnAppDataLoaded(Dictionary<string, string> data);
    void OnStatisticsLoaded(Dictionary<string, int> statistics);
}
