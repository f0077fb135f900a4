/// <summary>
/// Choice of cloud save backend, including the option to save nothing.
/// </summary>
public enum CloudSaveType
{
    DontCloudSave,
    AppleGameCenter,
    AndroidDeviceId,
    GooglePlayGames,
    TestEditorId
}
