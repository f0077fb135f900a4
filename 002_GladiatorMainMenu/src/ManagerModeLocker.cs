/*
 * Tracks whether arena and tournament modes are open, using stored values where 0 or less means
 * not yet decided, 1 locked and 2 open. Start decides the arena state from existing glory, opens
 * the arena when story progress reaches 5 and the tournament when glory reaches 40, each time
 * saving and showing a dialog that opens the matching panel. CheckUnlockTournament decides the
 * tournament state from tournament points.
 */
using UnityEngine;
using UnityEngine.UI;
using GladiatorMainMenu;

public class ManagerModeLocker : MonoBehaviour {

	private const int IndexStoryFight = 5;
    private const int CountArenaGlory = 40;

    [SerializeField]
    private RectTransform arenaPanel;
    [SerializeField]
    private RectTransform tournamentPanel;

    private void Start()
    {
        // A player who already has glory gets the arena opened at once, without the dialog.
        if (GameData.GetGameData().UnlockArenaMode <= 0)
        {
            if (GameData.GetGameData().CurrentArenaGlory > 0)
            {
                GameData.GetGameData().UnlockArenaMode = 2;
            }
            else
            {
                GameData.GetGameData().UnlockArenaMode = 1;
            }
            GameData.GetGameData().Save();
        }

        // With state 1 and progress 5 the state becomes 2 and the dialog shows; this happens once,
        // because the state then stays 2.
        if (GameData.GetGameData().UnlockArenaMode == 1 && GameData.GetGameData().CurrentProgress >= IndexStoryFight)
        {
            GameData.GetGameData().UnlockArenaMode = 2;
            GameData.GetGameData().Save();

            MessagesManager.ShowDialog(XLocalization.Get("arena@open"), XLocalization.Get("arena@open@desc"), XLocalization.Get("storygoto"), 
                () => { MainMenuManager.Inst.ShowWindow(arenaPanel, null); });
        }

        // Using <= 1 lets an undecided state also open: glory 40 with state 0 becomes 2.
        if (GameData.GetGameData().UnlockTournamentMode <= 1 && GameData.GetGameData().CurrentArenaGlory >= CountArenaGlory)
        {
            GameData.GetGameData().UnlockTournamentMode = 2;
            GameData.GetGameData().Save();

            MessagesManager.ShowDialog(XLocalization.Get("tournament@open"), XLocalization.Get("tournament@open@desc"), XLocalization.Get("storygoto"),
                () => { MainMenuManager.Inst.ShowWindow(tournamentPanel, null); });
        }
	}

	public static void CheckUnlockTournament()
	{
		if (GameData.GetGameData().UnlockTournamentMode <= 0)
		{
			// With no tournament user the null comparison is false, so the mode starts locked.
			if (Game.Framework.Systems.PlayerDataManager.GetCurrentTournamentUser()?.CountPoint > 0 )
			{
				GameData.GetGameData().UnlockTournamentMode = 2;
			}
			else
			{
				GameData.GetGameData().UnlockTournamentMode = 1;
			}
			GameData.GetGameData().Save();
		}
		Debug.Log("Unlock Tournament Mode = " + GameData.GetGameData().UnlockTournamentMode);
	}

	public static bool IsAvailableArenaMode()
	{
		return GameData.GetGameData().UnlockArenaMode == 2;
	}

    public static bool IsAvailableTournamentMode()
    {
        return GameData.GetGameData().UnlockTournamentMode == 2;
    }

}
