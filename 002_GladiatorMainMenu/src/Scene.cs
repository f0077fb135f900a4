/// <summary>
/// The game's scenes; the values are their build indexes
/// </summary>
public enum Scene
{
    BattleAlfa = 0,
    MainMenu = 1,
    TutorialArena = 2
}
