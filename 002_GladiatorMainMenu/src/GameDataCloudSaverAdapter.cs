/*
 * Converts game state to and from string dictionaries for cloud saving. GetDataToSave turns
 * GameData and the main character into named values, and OnDataLoaded parses the same keys back,
 * then re-equips the character, rechecks the tournament unlock and saves. Public data carries the
 * tournament string, statistics carry leaderboard integers, and app data can set the available
 * tournament. Item lists are comma-joined tokens: a weapon is "w{appearance}:{type}", a cloth is
 * "c{appearance}", an equipped item is its slot number followed by the item token, and a reward is
 * "gold|date|id".
 */
using System.Collections.Generic;
using System.Linq;
using DZ_RPG_Engine;
using System.Globalization;
using System;
using PeldaTia.Framework.Data.Models.Items;
using Game.Framework.Systems;
using UnityEngine;

public class GameDataCloudSaverAdapter : ICloudSaverAdapter
{
    const string ActiveTournamentKey = "ActiveTournament";

    /// <summary>
    /// Key names must match the cases in OnDataLoaded; floats use the invariant culture so that
    /// float.Parse with the same culture reads them back regardless of device locale.
    /// </summary>
    public Dictionary<string,string> GetDataToSave()
    {
        GameData gameData = GameData.GetGameData();
        HumanCharacter mainCharacter = gameData.MainCharacter;
        Dictionary<string,string> dataToSave = new Dictionary<string,string>();
        dataToSave.Add("gold", gameData.CurrentGold.ToString());
        dataToSave.Add("progress", gameData.CurrentProgress.ToString());
        dataToSave.Add("arenaGlory", gameData.CurrentArenaGlory.ToString());
        dataToSave.Add("maxHp", mainCharacter.MaxHealth.ToString(CultureInfo.InvariantCulture));
        dataToSave.Add("maxSterngth", mainCharacter.MaxSterngth.ToString(CultureInfo.InvariantCulture));
        dataToSave.Add("maxEndurance", mainCharacter.MaxEndurence.ToString(CultureInfo.InvariantCulture));
        // Equipped items are stored as slot plus item, and on load they are matched against the
        // purchased list rather than rebuilt on their own.
        dataToSave.Add("clothedItems", Serialize(mainCharacter.ClosedOnHuman.AllCarringObjects));
        dataToSave.Add("puchasedItems", Serialize(gameData.GetPurchasedItems()));
        dataToSave.Add("tutorialProgress", gameData.TutorialProgress.ToString());
        dataToSave.Add("afterStoryProgress", gameData.AfterStoryProgress.ToString());
        dataToSave.Add("complitedNonConcumeblePurchases", Serialize(gameData.ComplitedNonConcumeblePurchases));
        dataToSave.Add("rewardsByDates", Serialize(gameData.RewardsByDates));
        return dataToSave;
	}

    /// <summary>
    /// Returns an empty dictionary until PlayerDataManager has loaded its data, so no tournament
    /// value is written before then.
    /// </summary>
    public Dictionary<string, string> GetPublicDataToSave()
    {
        var data = new Dictionary<string, string>();

        if (PlayerDataManager.IsDataLoaded)
        {
            data.Add("tournamentData", PlayerDataManager.GetStringSave());          
        }
        
        return data;
    }

    /// <summary>
    /// Arena glory is always sent; tournament points are added only when tournament data is loaded
    /// and a current tournament user exists.
    /// </summary>
    public Dictionary<string, int> GetStatisticsToSave() {       
        GameData gameData = GameData.GetGameData();
        var stats = new Dictionary<string, int>
        {
            { "ArenaGloryLeaderboard", gameData.CurrentArenaGlory }
        };
        if (PlayerDataManager.IsDataLoaded && PlayerDataManager.GetCurrentTournamentUser() != null) {
            stats.Add("TournamentLeaderboard", PlayerDataManager.GetCurrentTournamentUser().CountPoint);
        }
        return stats;
    }

    /// <summary>
    /// An empty update returns before anything is saved. Unknown keys are ignored, and a malformed
    /// number makes Parse throw, which stops the remaining keys and the final save.
    /// </summary>
    public void OnDataLoaded(Dictionary<string,PlayFab.ClientModels.UserDataRecord> updatedFields)
    {
        if (!updatedFields.Any())
            return;
        HumanCharacter mainCharacter = GameData.GetGameData().MainCharacter;
        foreach (var kvp in updatedFields)
        {
            var value = kvp.Value.Value;
            // A null value leaves the matching local value unchanged.
            if (value == null) continue;
            switch (kvp.Key)
            {
                case "gold":
                    GameData.GetGameData().CurrentGold = int.Parse(value);
                    break;
                case "progress":
                    GameData.GetGameData().CurrentProgress = int.Parse(value);
                    break;
                case "arenaGlory":
                    GameData.GetGameData().CurrentArenaGlory = int.Parse(value);
                    break;
                case "maxHp":
                    mainCharacter.MaxHealth = float.Parse(value, CultureInfo.InvariantCulture);
                    break;
                case "maxSterngth":
                    mainCharacter.MaxSterngth = float.Parse(value, CultureInfo.InvariantCulture);
                    break;
                case "maxEndurance":
                    mainCharacter.MaxEndurence = float.Parse(value, CultureInfo.InvariantCulture);
                    break;
                // The purchased list is cleared and rebuilt in full, so items absent from the
                // cloud value are removed locally.
                case "puchasedItems":
                    GameData.GetGameData().ClearPuchasedItems();
                    foreach (RPGGameObject rpgObject in DeserializeRPGs(value))
                    {
                        GameData.GetGameData().AddPurchasedItem(rpgObject);
                    }
                    break;
                case "tutorialProgress":
                    GameData.GetGameData().TutorialProgress = int.Parse(value);
                    break;
                case "afterStoryProgress":
                    GameData.GetGameData().AfterStoryProgress = int.Parse(value);
                    break;
                case "complitedNonConcumeblePurchases":
                    GameData.GetGameData().ComplitedNonConcumeblePurchases = DeserializeStrings(value).ToList();
                    break;
                case "rewardsByDates":
                    GameData.GetGameData().RewardsByDates = DeserializeRewards(value).ToList();
                    break;
                case "tournamentData":
                    PlayerDataManager.LoadString(value);
                    break;
            }
        }
        
        // Handled after the loop so that a purchased list arriving in the same update is already
        // in place when FindPuchasedRpgObject looks items up. The loop runs until Breake leaves no
        // carried objects.
        if (updatedFields.ContainsKey("clothedItems"))
        {
            while (mainCharacter.ClosedOnHuman.AllCarringObjects.Any())
            {
                mainCharacter.ClosedOnHuman.Breake(mainCharacter.ClosedOnHuman.AllCarringObjects.First().CarredRPGGameObject);
            }

            foreach (CarredObject carredObject in DeserializeCarrieds(updatedFields["clothedItems"].Value)) {
                // The item passed is the matching purchased instance, or null when none matches.
                mainCharacter.ClosedOnHuman.TryCarryObject(carredObject.UsedClosingType, FindPuchasedRpgObject(carredObject));
            }
        }
        // The unlock state depends on tournament data that may have just been loaded through
        // "tournamentData".
        ManagerModeLocker.CheckUnlockTournament();
        GameData.GetGameData().Save();
    }

    /// <summary>
    /// Returns quietly on null data, a missing key or an empty value; otherwise the JSON is read
    /// with JsonUtility into AvailableTournamentModel.
    /// </summary>
    public void OnAppDataLoaded(Dictionary<string, string> data)
    {
        if (data == null)
            return;
        
        if (!data.ContainsKey(ActiveTournamentKey))
            return;
        var value = data[ActiveTournamentKey];
        if (string.IsNullOrEmpty(value))
            return;
        PlayerDataManager.SetAvailableTournament(JsonUtility.FromJson<AvailableTournamentModel>(value));
    }

    /// <summary>
    /// Only ArenaGloryLeaderboard is used, and the higher value wins: local 50 and server 30 keep
    /// 50, local 20 and server 30 give 30. Saves even when nothing changed.
    /// </summary>
    public void OnStatisticsLoaded(Dictionary<string, int> updatedStatistics)
    {   
        GameData gameData = GameData.GetGameData();
        foreach (var kvp in updatedStatistics)
        {
            switch (kvp.Key)
            {
                case "ArenaGloryLeaderboard":
                    gameData.CurrentArenaGlory = Mathf.Max(gameData.CurrentArenaGlory, kvp.Value);
                    break;
            }
        }        
        GameData.GetGameData().Save();
    }

    /// <summary>
    /// Matches on both Appearance and item type and returns the first purchased object found, so
    /// equipment refers to an owned instance; null when nothing matches.
    /// </summary>
    static RPGGameObject FindPuchasedRpgObject(CarredObject carredObject)
    {
        foreach (RPGGameObject rpgObject in GameData.GetGameData().GetPurchasedItems())
        {
            if (rpgObject.Appearance == carredObject.CarredRPGGameObject.Appearance && rpgObject.ConvertToItemType() == carredObject.CarredRPGGameObject.ConvertToItemType())
            {
                return rpgObject;
            }
        }
        return null;
    }
    
    /// <summary>
    /// For example, slot 2 holding weapon appearance 7 of type 1 becomes "2w7:1";
    /// DeserializeCarried splits it at the first letter.
    /// </summary>
    string Serialize(IEnumerable<CarredObject> carredObjects)
    {
        return string.Join(",", carredObjects.Select(o => (int) o.UsedClosingType + Serialize(o.CarredRPGGameObject)).ToArray());
    }

    string Serialize(IEnumerable<RPGGameObject> rpgGameObjects)
    {
        return string.Join(",", rpgGameObjects.Select(Serialize).ToArray());
    }

    string Serialize(IEnumerable<string> strings)
    {
        return string.Join(",", strings.ToArray());
    }

    string Serialize(IEnumerable<GameData.GoldRewardByDate> rewards)
    {
        return string.Join(",", rewards.Select(Serialize).ToArray());
    }

    /// <summary>
    /// Types other than Weapon and ClothArmor produce an empty token.
    /// </summary>
    string Serialize(RPGGameObject rpgGameObject)
    {
        Weapon weapon = rpgGameObject as Weapon;
        if (weapon != null)
        {
            return string.Format("w{0}:{1}", weapon.Appearance, (int)weapon.Weapon_Type);
        }
        ClothArmor cloth = rpgGameObject as ClothArmor;
        if (cloth != null)
        {
            return string.Format("c{0}", cloth.Appearance);
        }
        return string.Empty;
    }

    /// <summary>
    /// The date uses the invariant culture so DeserializeReward can parse it back with the same
    /// culture.
    /// </summary>
    string Serialize(GameData.GoldRewardByDate reward)
    {
        return string.Format("{0}|{1}|{2}",reward.Gold, reward.Date.ToString(CultureInfo.InvariantCulture),reward.ID);
    }

    /// <summary>
    /// An empty string becomes an empty list, because Split would otherwise return one empty token.
    /// </summary>
    IEnumerable<CarredObject> DeserializeCarrieds(string serialized)
    {
        if (string.IsNullOrEmpty(serialized))
            return new List<CarredObject>();
        string[] objects = serialized.Split(',');
        return objects.Select(DeserializeCarried);
    }

    CarredObject DeserializeCarried(string serialized)
    {
        // The slot prefix is digits only, so the first 'w' or 'c' starts the item token: "2w7:1"
        // gives index 1, slot 2 and item "w7:1".
        int cutIndex = serialized.IndexOf("w", StringComparison.InvariantCulture);
        if (cutIndex == -1)
        {
            cutIndex = serialized.IndexOf("c", StringComparison.InvariantCulture);
        }

        CarringType usedClosingType = (CarringType)int.Parse(serialized.Substring(0, cutIndex));

        RPGGameObject rpgGameObject = DeserializeRPG(serialized.Substring(cutIndex));
        return new CarredObject(usedClosingType,rpgGameObject);
    }

    /// <summary>
    /// Select is lazy, so parsing happens when the result is enumerated, inside the caller's loop.
    /// </summary>
    IEnumerable<RPGGameObject> DeserializeRPGs(string serialized)
    {
        if (string.IsNullOrEmpty(serialized))
            return new List<RPGGameObject>();
        string[] rpgGameObjects = serialized.Split(',');
        return rpgGameObjects.Select(DeserializeRPG);
    }

    IEnumerable<string> DeserializeStrings(string serialized)
    {
        if (string.IsNullOrEmpty(serialized))
            return new List<string>();

        return serialized.Split(',');
    }

    IEnumerable<GameData.GoldRewardByDate> DeserializeRewards(string serialized)
    {
        if (string.IsNullOrEmpty(serialized))
            return new List<GameData.GoldRewardByDate>();

        return serialized.Split(',').Select(DeserializeReward);
    }
    
    /// <summary>
    /// "w7:1" becomes appearance 7 and weapon type 1; any other first character is read as cloth,
    /// with the appearance taken from the rest. Objects come from RPGObjectsAsset rather than being
    /// constructed here.
    /// </summary>
    RPGGameObject DeserializeRPG(string serialized)
    {
        if (serialized[0] == 'w')
        {
            string[] data = serialized.Substring(1).Split(':');
            int apperance = int.Parse(data[0]);
            WeaponType type = (WeaponType)int.Parse(data[1]);
            return RPGObjectsAsset.Instance.GetWeapon(apperance, type);
        }
        else
        {
            int apperance = int.Parse(serialized.Substring(1));
            return RPGObjectsAsset.Instance.GetCloth(apperance);
        }
    }

    /// <summary>
    /// "100|date|abc" gives 100 gold, the parsed date and ID "abc"; the date part is read with the
    /// invariant culture that Serialize wrote it in.
    /// </summary>
    GameData.GoldRewardByDate DeserializeReward(string serialized)
    {
        string[] data = serialized.Split('|');
        var ci = CultureInfo.InvariantCulture;

        return new GameData.GoldRewardByDate(int.Parse(data[0]), DateTime.Parse(data[1],ci),data[2]);
    }
}
