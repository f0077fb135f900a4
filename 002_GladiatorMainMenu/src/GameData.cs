/*
 * Holds the player's persistent state (main character, progress counters, gold, arena glory, owned
 * items, completed store purchases and queued dated gold rewards) as one lazily created static
 * instance that is binary-serialized to a file under Application.persistentDataPath. GetGameData
 * returns the cached instance. Without one, it builds a new game when the file is missing or
 * empty, or deserializes the file and then repairs and supplements the result. The progress, glory
 * and gold setters raise static callbacks only when the stored value changes. Purchase handlers
 * grant items and gold and can queue rewards that TryExecuteRewardsOnCurrentDate pays out later.
 * Nothing is written to disk until Save is called.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using DZ_RPG_Engine;

/// <summary>
/// BinaryFormatter writes every instance field, private ones included, so every field type must
/// also be serializable. Renaming or retyping a field changes what existing save files can be read
/// into. Static fields, such as the callbacks and _instance, are not saved.
/// </summary>
[System.Serializable]
public class GameData
{
    /// <summary>
    /// An immutable amount of gold that becomes payable once its date has passed, tagged with the
    /// id of the purchase that queued it. It is serializable so it can be stored inside the save
    /// file.
    /// </summary>
    [System.Serializable]
    public struct GoldRewardByDate
    {
        private int _gold;
        public int Gold
        {
            get { return _gold; }
        }

        private DateTime _date;
        public DateTime Date
        {
            get { return _date; }
        }

        private string _id;
        public string ID
        {
            get { return _id; }
        }

        /// <summary>
        /// The id defaults to empty; the purchase handler passes the purchase id.
        /// </summary>
        public GoldRewardByDate(int gold, DateTime date, string id = "")
        {
            _gold = gold;
            _date = date;
            _id = id;
        }
    }

    /// <summary>
    /// Saved together with its carried objects; GetGameData points each carried object back at this
    /// character after loading.
    /// </summary>
    private HumanCharacter _mainCharacter;

    private int _tutorialProgress;
    private int _currentProgress;
    /// <summary>
    /// Static, so subscribers are not saved and stay attached across Unload and Clear.
    /// </summary>
    public static Action<int> OnProgressChanged = null;

    private int _currentArenaGlory;

    public static Action<int, int> OnArenaGloryChanged;

    private int _currentGold;
    public static Action<int> OnGoldChanged;

    public static Action OnSaved;

    /// <summary>
    /// GetGameData treats a missing file as a new game, so a different name starts with fresh data.
    /// </summary>
    private const string _saveFileName = "gladiatorSaveFile_ver03.bin";
    private static GameData _instance;

    /// <summary>
    /// Deserialization does not run field initializers or constructors. A list absent from the file
    /// therefore comes back null, which is why GetGameData null-checks two of these lists.
    /// </summary>
    private List<RPGGameObject> _purchasedItems = new List<RPGGameObject>();
    /// <summary>
    /// -1 means no after-story progress. The PlayerPrefs import in GetGameData only overwrites it
    /// with a larger positive count.
    /// </summary>
    private int _afterStoryProgress = -1;
    private List<string> _complitedNonConcumeblePurchases = new List<string>();
    private List<GoldRewardByDate> _rewardsByDates = new List<GoldRewardByDate>();

    /// <summary>
    /// Runs only for a new game, never on deserialization. It creates the character with fixed
    /// starting values, marks it player-controlled, and registers the sword at index 3 as owned
    /// before equipping it in the arms slot. It is protected so outside code goes through
    /// GetGameData.
    /// </summary>
    protected GameData()
    {
        _mainCharacter = new HumanCharacter(Vector3.zero, new Quaternion(), 3, 10, 80);
        _mainCharacter.ControlledByPlayer = true;
        RPGGameObject sword = RPGObjectsAsset.Instance.GetWeapon(3, WeaponType.Sword);
        AddPurchasedItem(sword);
        _mainCharacter.ClosedOnHuman.TryCarryObject(CarringType.Arms, sword);
    }

    public HumanCharacter MainCharacter
    {
        get { return _mainCharacter; }
    }

    public void AddPurchasedItem(RPGGameObject rpgGameObject)
    {
        _purchasedItems.Add(rpgGameObject);
    }

    public RPGGameObject[] GetPurchasedItems()
    {
        // Returns a new array, so callers cannot add to or remove from the owned list through it;
        // the item objects themselves are shared.
        return _purchasedItems.ToArray();
    }

    public void ClearPuchasedItems()
    {
        _purchasedItems.Clear();
    }


    public int TutorialProgress
    {
        get { return _tutorialProgress; }
        set
        {
            _tutorialProgress = value;
        }
    }

    public int AfterStoryProgress
    {
        get { return _afterStoryProgress; }
        set { _afterStoryProgress = value; }
    }

    public int CurrentProgress
    {
        get { return _currentProgress; }
        set
        {
            // Clamped to 0..45: setting 50 stores 45, and setting -3 stores 0.
            int newProgress = Mathf.Clamp(value, 0, 45);
            // The callback receives the clamped value and runs before the field is assigned, so a
            // handler reading CurrentProgress still sees the old value.
            if (_currentProgress != newProgress && OnProgressChanged != null)
            {
                OnProgressChanged(newProgress);
            }

            _currentProgress = newProgress;
        }
    }

    public int CurrentArenaGlory
    {
        get { return _currentArenaGlory; }
        set
        {
			int newArenaGlory = value;
			// Negative values are stored as 0. The callback receives (old, new) before the field
			// changes.
			if (newArenaGlory < 0) 
				newArenaGlory = 0;
			
			if (_currentArenaGlory != newArenaGlory && OnArenaGloryChanged != null)
            {
				OnArenaGloryChanged(_currentArenaGlory, newArenaGlory);
            }

			_currentArenaGlory = newArenaGlory;
        }
    }

    public int CurrentGold
    {
        get { 
			return _currentGold; 
		}
        set
        {
            // Here the field is assigned before the callback, so a handler reading CurrentGold
            // already sees the new value. The assignment below covers the cases with no change or
            // no subscriber.
            if (_currentGold != value && OnGoldChanged != null)
            {
                _currentGold = value;
                OnGoldChanged(value);
            }
            _currentGold = value;
        }
    }

    public List<string> ComplitedNonConcumeblePurchases
    {
        get { return _complitedNonConcumeblePurchases; }
        // Replaces the list reference. The purchase methods call Contains and Add on it, so it
        // must not be set to null.
        set { _complitedNonConcumeblePurchases = value; }
    }

    public List<GoldRewardByDate> RewardsByDates
    {
        get { return _rewardsByDates; }
        set { _rewardsByDates = value; }
    }

    /// <summary>
    /// Pays every reward whose date is strictly earlier than now through CurrentGold, so
    /// OnGoldChanged fires once per reward. Each paid reward is removed, and the paid rewards are
    /// returned in queue order. It then refreshes the notification for the next pending reward.
    /// Changes are not saved here.
    /// </summary>
    public GoldRewardByDate[] TryExecuteRewardsOnCurrentDate()
    {
        List<GoldRewardByDate> result = new List<GoldRewardByDate>();

        for (int i = 0; i < _rewardsByDates.Count; i++)
        {
            if (DateTime.Now > _rewardsByDates[i].Date)
            {
                CurrentGold += _rewardsByDates[i].Gold;
                result.Add(_rewardsByDates[i]);
                _rewardsByDates.RemoveAt(i);
                // RemoveAt shifts the next element into slot i. Stepping back makes the loop
                // examine that element; without it, a due reward right after another would be
                // skipped until the next call.
                i--;
            }
        }

        InAppNotificationCheck();
        return result.ToArray();
    }

    int unlockArenaMode = -1;
    public int UnlockArenaMode
    {
        get { return unlockArenaMode; }
        set { unlockArenaMode = value; }
    }

    int unlockTournamentMode = -1;
    public int UnlockTournamentMode
    {
        get { return unlockTournamentMode; }
        set { unlockTournamentMode = value; }
    }

    /// <summary>
    /// Grants a purchase only once: an id already in the list returns immediately. Unknown ids
    /// grant nothing but are still recorded. The id is added only after granting and scheduling the
    /// notification.
    /// </summary>
    public void AddComplitedNonConsameblePurchase(string id)
    {
        if (_complitedNonConcumeblePurchases.Contains(id))
            return;

        // Today at local midnight. Each loop adds a day before queuing a reward, so the 15 rewards
        // fall on days 1 through 15 after the purchase. For example, a purchase on the 10th queues
        // midnight of the 11th through the 25th.
        DateTime firstDay = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

        switch (id)
        {
            case "com.lornemex.gg.start.pack.low":
                MainCharacter.MaxSterngth += 5;
                MainCharacter.MaxHealth += 5;
                MainCharacter.MaxEndurence += 5;
                AddPurchasedItem(RPGObjectsAsset.Instance.GetWeapon(4, WeaponType.Sword));
                AddPurchasedItem(RPGObjectsAsset.Instance.GetWeapon(7, WeaponType.Sword));
                AddPurchasedItem(RPGObjectsAsset.Instance.GetWeapon(1, WeaponType.Spear));
                AddPurchasedItem(RPGObjectsAsset.Instance.GetWeapon(0, WeaponType.Bow));
                AddPurchasedItem(RPGObjectsAsset.Instance.GetCloth(0));
                // Adding through CurrentGold raises OnGoldChanged.
                CurrentGold += 3500;
                for (int i = 0; i < 15; i++)
                {
                    firstDay = firstDay.AddDays(1);
                    _rewardsByDates.Add(new GoldRewardByDate(500, firstDay, id));
                }
                break;
            case "com.lornemex.gg.start.pack.medium":
                MainCharacter.MaxSterngth += 10;
                MainCharacter.MaxHealth += 10;
                MainCharacter.MaxEndurence += 10;
                AddPurchasedItem(RPGObjectsAsset.Instance.GetWeapon(1, WeaponType.Sword));
                AddPurchasedItem(RPGObjectsAsset.Instance.GetWeapon(3, WeaponType.Spear));
                AddPurchasedItem(RPGObjectsAsset.Instance.GetWeapon(3, WeaponType.Bow));
                AddPurchasedItem(RPGObjectsAsset.Instance.GetCloth(3));
                CurrentGold += 11000;
                for (int i = 0; i < 15; i++)
                {
                    firstDay = firstDay.AddDays(1);
                    _rewardsByDates.Add(new GoldRewardByDate(800, firstDay, id));
                }
                break;
            case "com.gg.special.1499":
                AddPurchasedItem(RPGObjectsAsset.Instance.GetWeapon(10, WeaponType.Sword));
                AddPurchasedItem(RPGObjectsAsset.Instance.GetWeapon(5, WeaponType.Bow));
                CurrentGold += 15000;
                break;
            case "com.gg.special.3790":
                AddPurchasedItem(RPGObjectsAsset.Instance.GetWeapon(7, WeaponType.Spear));
                AddPurchasedItem(RPGObjectsAsset.Instance.GetWeapon(6, WeaponType.Bow));
                CurrentGold += 56000;
                break;
            case "com.gg.special.7490":
                AddPurchasedItem(RPGObjectsAsset.Instance.GetCloth(6));
                AddPurchasedItem(RPGObjectsAsset.Instance.GetWeapon(7, WeaponType.Bow));
                CurrentGold += 150000;
                break;
        }

        InAppNotificationCheck();
        _complitedNonConcumeblePurchases.Add(id);
    }

    /// <summary>
    /// Has no duplicate guard, so every call grants the bundle again and appends the id again, and
    /// the list can hold repeats. Unknown ids grant nothing.
    /// </summary>
    public void AddCompletedConsumablePurchase(string id)
    {
        switch (id)
        {
            case "com.gg.special.1499":
                AddPurchasedItem(RPGObjectsAsset.Instance.GetWeapon(10, WeaponType.Sword));
                AddPurchasedItem(RPGObjectsAsset.Instance.GetWeapon(5, WeaponType.Bow));
                CurrentGold += 26000;
                break;
            case "com.gg.special.3790":
                AddPurchasedItem(RPGObjectsAsset.Instance.GetWeapon(7, WeaponType.Spear));
                AddPurchasedItem(RPGObjectsAsset.Instance.GetWeapon(6, WeaponType.Bow));
                CurrentGold += 75000;
                break;
            case "com.gg.special.7490":
                AddPurchasedItem(RPGObjectsAsset.Instance.GetCloth(6));
                AddPurchasedItem(RPGObjectsAsset.Instance.GetWeapon(7, WeaponType.Bow));
                CurrentGold += 200000;
                break;
        }
        _complitedNonConcumeblePurchases.Add(id);
    }

    /// <summary>
    /// Runs only while a reward is queued, and uses the first one in the list. The delay is the
    /// time until that reward plus the current hour in seconds, truncated to whole seconds. For
    /// example, at 15:00 with the reward 9 hours away: 32400 + 54000 = 86400.
    /// </summary>
    private void InAppNotificationCheck()
    {
        if (_rewardsByDates.Count > 0)
        {
            TimeSpan timeSpan = _rewardsByDates[0].Date - DateTime.Now;
            int seconds = (int)timeSpan.TotalSeconds + DateTime.Now.Hour * 3600;
            NotifyController.SetNotificationStatic(NotificationType.starterPackInApp, seconds);
        }
    }

    /// <summary>
    /// FileMode.Create replaces the whole file. Serialization, end-of-stream and IO errors show a
    /// localized dialog and are otherwise swallowed, and the "Saved" log and OnSaved still run
    /// afterwards. Any other exception propagates.
    /// </summary>
    public void Save()
    {
        IFormatter formatter = new BinaryFormatter();
        Debug.Log("[GameData] Saving game data...");
        try
        {
            using (Stream stream = new FileStream(Path.Combine(Application.persistentDataPath, _saveFileName), FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                formatter.Serialize(stream, this);
            }
        }
        catch (Exception exception)
        {
            if (exception is System.Runtime.Serialization.SerializationException ||
                exception is EndOfStreamException ||
                exception is IOException)
            {
                MessagesManager.ShowDialog(string.Empty, XLocalization.Get("errorSavingMessage"));
            }
            else
                throw;
        }
        Debug.Log("[GameData] Saved game data.");

        if (OnSaved != null)
            OnSaved();
    }

    /// <summary>
    /// The order of checks matters. A missing file gives a new game. A zero-length file is deleted
    /// and also gives a new game. Only otherwise is the file deserialized.
    /// </summary>
    public static GameData GetGameData()
    {
        if (_instance != null)
            return _instance;

        if (!File.Exists(Path.Combine(Application.persistentDataPath, _saveFileName)))
            _instance = new GameData();
        else if (File.ReadAllBytes(Path.Combine(Application.persistentDataPath, _saveFileName)).Length == 0)
        {
            File.Delete(Path.Combine(Application.persistentDataPath, _saveFileName));
            _instance = new GameData();
        }

        // A new game returns here, so the repairs and PlayerPrefs imports below run only when a
        // save file was read.
        if (_instance != null)
            return _instance;

        IFormatter formatter = new BinaryFormatter();
        Debug.Log("[GameData] Loading game data...");
        bool errorSavingData = false;
        using (Stream stream = new FileStream(Path.Combine(Application.persistentDataPath, _saveFileName), FileMode.Open, FileAccess.Read, FileShare.Read))
        {
            try
            {
                _instance = formatter.Deserialize(stream) as GameData;
            }
            catch (Exception exception)
            {
                if (exception is System.Runtime.Serialization.SerializationException ||
                    exception is EndOfStreamException ||
                    exception is IOException)
                {
                    // An unreadable file is replaced by a new game. The flag makes it saved below,
                    // which overwrites the file.
                    _instance = new GameData();
                    MessagesManager.ShowDialog(string.Empty, XLocalization.Get("errorSavingMessage"));
                    errorSavingData = true;
                }
                else
                    throw;
            }
        }

        Debug.Log("[GameData] Loaded game data.");

        // This runs after the using block has closed the read stream, so Save can open the file
        // for writing.
        if (errorSavingData == true)
            _instance.Save();

        // connect mainCharacter & gameObjects
        foreach (CarredObject carredObject in _instance._mainCharacter.ClosedOnHuman.AllCarringObjects)
            carredObject.CarredRPGGameObject.CarredBy = _instance._mainCharacter;

        if (_instance._complitedNonConcumeblePurchases == null)
            _instance._complitedNonConcumeblePurchases = new List<string>();

        if (_instance._rewardsByDates == null)
            _instance._rewardsByDates = new List<GoldRewardByDate>();


        //сохранене бонусного прохождения из предыдущего патча(перенесли из playerPrefs)
        if (PlayerPrefs.HasKey("afterStoryCurrentBattle") && PlayerPrefs.HasKey("afterStoryCurrentBattlesCount"))
        {
            // Both keys are read and then deleted, so this import happens once. The total is the
            // last battle plus a shrinking series: while the count exceeds 20 it drops by 5 and is
            // added. For example, battle 3 with count 32 gives 3+27+22+17 = 69. The total is
            // stored only if positive and larger than the current value, and it is not saved until
            // the next Save.
            int afterLastBattle = PlayerPrefs.GetInt("afterStoryCurrentBattle");
            int afterLastBattleCount = PlayerPrefs.GetInt("afterStoryCurrentBattlesCount");
            PlayerPrefs.DeleteKey("afterStoryCurrentBattle");
            PlayerPrefs.DeleteKey("afterStoryCurrentBattlesCount");

            int afterTotalBattle = afterLastBattle;
            while(afterLastBattleCount > 20)
            {
                afterLastBattleCount -= 5;
                afterTotalBattle += afterLastBattleCount;
            }
            if (afterTotalBattle > 0 && afterTotalBattle > _instance._afterStoryProgress)
                _instance._afterStoryProgress = afterTotalBattle;
        }



        //сохранение прогресса обучения
        if (PlayerPrefs.HasKey("IsTutorialStarted"))
        {
            // The key is deleted whatever its value; only a positive value replaces the stored
            // tutorial progress.
            int tutorialProgress = PlayerPrefs.GetInt("IsTutorialStarted");
            PlayerPrefs.DeleteKey("IsTutorialStarted");
            if(tutorialProgress>0)
                _instance._tutorialProgress = tutorialProgress;
        }

        return _instance;
    }

    public static void Clear()
    {
        // Saves immediately, so the previous file is overwritten with new-game data.
        _instance = new GameData();
        _instance.Save();
    }

    public static void Unload()
    {
        // The next GetGameData call reloads from disk, and unsaved changes on the dropped instance
        // are lost.
        _instance = null;
    }

    public static void RemoveSaveFile()
    {
        // The cached instance is kept, so a later Save writes the file again.
        string fullPath = Path.Combine(Application.persistentDataPath, _saveFileName);
        if (File.Exists(fullPath)) File.Delete(fullPath);
    }
}
