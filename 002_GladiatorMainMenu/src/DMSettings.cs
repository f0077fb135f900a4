/// <summary>
/// The arena (deathmatch) battle being prepared or fought: its arena, bet and glory at stake
/// </summary>
public static class DMSettings
{
    public static int SelectedArenaIndex { get; set; }

    public static int LastArenaIndex { get; set; }

    /// <summary>
    /// The arena the lobby opens at: the last one fought in
    /// </summary>
    public static int CurrentArenaIndex
    {
        get { return LastArenaIndex; }
    }

    public static int CurrentBet { get; set; }

    public static int CurrentGloryReward { get; set; }

    public static int CurrentGloryPenalty { get; set; }

    public static bool FirstLaunch { get; set; }

    /// <summary>
    /// The battle is lost: the bet is spent, there is nothing to give back
    /// </summary>
    public static void OnFail()
    {
        CurrentBet = 0;
    }

    /// <summary>
    /// The battle is won: the bet has been played, there is nothing to give back
    /// </summary>
    public static void OnVictory()
    {
        CurrentBet = 0;
    }
}
