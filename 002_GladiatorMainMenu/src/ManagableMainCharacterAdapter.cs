/*
 * Float properties over the main character's maximum strength, health and endurance held in
 * GameData; every setter saves GameData straight away, so an edit persists without a separate save
 * step and the getters always read back from GameData.
 */
using UnityEngine;

public class ManagableMainCharacterAdapter : MonoBehaviour
{
    public float MaxStrenght
    {
        get
        {
            return GameData.GetGameData().MainCharacter.MaxSterngth;
        }
        set
        {
            GameData.GetGameData().MainCharacter.MaxSterngth = value;
            GameData.GetGameData().Save();
        }
    }

    public float MaxHealth
    {
        get { return GameData.GetGameData().MainCharacter.MaxHealth; }
        set
        {
            GameData.GetGameData().MainCharacter.MaxHealth = value;
            GameData.GetGameData().Save();
        }
    }

    public float MaxEndurance
    {
        get
        {
            return GameData.GetGameData().MainCharacter.MaxEndurence;
        }
        set
        {
            GameData.GetGameData().MainCharacter.MaxEndurence = value;
            GameData.GetGameData().Save();
        }
    }
}
