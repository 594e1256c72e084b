/*
 * Keeps the player's progress in one GameSaveData object, loaded through Init and written back as
 * JSON to ObscuredPrefs under a single key. The sound and music switches live separately, as 0/1
 * integers in plain PlayerPrefs. Most mutating methods change saveData and then call SaveGameData
 * at once; the daily reset helpers and the mission lookups change it without saving. Many methods
 * come in pairs with identical bodies under different names. Methods that touch saveData assume
 * Init or ReloadSaveData has already filled it.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using UnityEngine;

public class DataManager : SingletonMono<DataManager>
{
    /// <summary>
    /// Set true only when LoadSaveData finds no usable save and builds fresh data; it is never set
    /// back to false here.
    /// </summary>
    public bool firstLaunch;

    public GameSaveData saveData;

    /// <summary>
    /// A missing SoundOn key reads as 1, so sound is on until turned off; any stored value other
    /// than 1 reads as off.
    /// </summary>
    public bool isSoundOn
    {
        get
        {
            return PlayerPrefs.GetInt("SoundOn", 1) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("SoundOn", value ? 1 : 0);
        }
    }

    /// <summary>
    /// Marks the task claimed, creating its entry if needed, and saves; a new entry starts with its
    /// other fields at their defaults. ClaimedDailyMission has the same body.
    /// </summary>
    public void ClaimDailyTaskReward(int taskID)
    {
        if (this.saveData.dailyTask.ContainsKey(taskID))
        {
            this.saveData.dailyTask[taskID].isClaimed = true;
        }
        else
        {
            DailyTaskData dailyTaskData = new DailyTaskData();
            dailyTaskData.isClaimed = true;
            this.saveData.dailyTask.Add(taskID, dailyTaskData);
        }

        this.SaveGameData();
    }

    public int zeni
    {
        get
        {
            return this.saveData.zeni;
        }
    }

    public int diamond
    {
        get
        {
            return this.saveData.diamond;
        }
    }

    /// <summary>
    /// True unless some pack ID in ShopManager.AGamePack appears in iapPurchased with a count above
    /// zero. A null dictionary, an absent ID or a recorded count of 0 all keep the bonus; one
    /// listed pack bought twice gives false. ReadFirstPurchaseBonus has the same body.
    /// </summary>
    public bool hasFirstPurchaseBonus
    {
        get
        {
            Dictionary<string, int> iapPurchased = this.saveData.iapPurchased;
            if (iapPurchased == null)
            {
                return true;
            }
            for (int i = 0; i < ShopManager.AGamePack.Length; i++)
            {
                if (iapPurchased.ContainsKey(ShopManager.AGamePack[i]) && iapPurchased[ShopManager.AGamePack[i]] > 0)
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Loading is synchronous, so the callback runs before Init returns; a null callback is
    /// skipped.
    /// </summary>
    public void Init(Action _callback)
    {
        this.LoadSaveData();
        if (_callback != null)
        {
            _callback();
        }
    }

    private void LoadSaveData()
    {
        string json = ObscuredPrefs.GetString("SAVE_GAME_DATA", string.Empty);
        // A stored string of 10 characters or fewer, or none at all, is treated as no save.
        if (json != null && json.Length > 10)
        {
            this.saveData = JsonConvert.DeserializeObject<GameSaveData>(json, new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.None
            });
            // A zero total is filled from friezaAdsWatched plus futureAdsWatched, so 3 and 4 give
            // 7; this runs on every load while the total stays 0.
            if (this.saveData.totalAdsWatched == 0)
            {
                this.saveData.totalAdsWatched = this.saveData.friezaAdsWatched + this.saveData.futureAdsWatched;
            }
        }
        else
        {
            // Fresh data is filled by InitData before use, and firstLaunch records that no save
            // existed.
            this.saveData = new GameSaveData();
            this.saveData.InitData();
            this.firstLaunch = true;
        }
    }

    public void ClaimedDailyMission(int taskID)
    {
        if (this.saveData.dailyTask.ContainsKey(taskID))
        {
            this.saveData.dailyTask[taskID].isClaimed = true;
        }
        else
        {
            DailyTaskData dailyTaskData = new DailyTaskData();
            dailyTaskData.isClaimed = true;
            this.saveData.dailyTask.Add(taskID, dailyTaskData);
        }

        this.SaveGameData();
    }

    /// <summary>
    /// Clears the day's mission state and stamps lastLogin without saving, so callers save
    /// afterwards, as CheckResetNewDay does. Only a new day also clears refreshDailyTaskReward.
    /// ResetDailyTaskData has the same body.
    /// </summary>
    public void ResetDailyTask(bool newday)
    {
        if (newday)
        {
            this.saveData.refreshDailyTaskReward = false;
        }

        this.saveData.doubleDailyTaskReward = false;
        this.saveData.rewardVideoView = 0;
        // A new dictionary replaces the old one, so DailyTaskData objects handed out earlier by
        // GetDailyMission no longer belong to the save.
        this.saveData.dailyTask = new Dictionary<int, DailyTaskData>();
        this.saveData.lastLogin = DateTimeHelper.GetTimeNow();
    }

    /// <summary>
    /// Writes only when the JSON is longer than 10 characters, then flushes ObscuredPrefs to
    /// storage. SaveGameDataIfLarge does the same with a 25-character limit.
    /// </summary>
    public void SaveGameData()
    {
        string json = JsonConvert.SerializeObject(this.saveData);
        if (json != null && json.Length > 10)
        {
            ObscuredPrefs.SetString("SAVE_GAME_DATA", json);
            ObscuredPrefs.Save();
        }
    }

    /// <summary>
    /// There is no check against the balance, so spending 50 from 30 leaves -20. DeductZeni,
    /// SpendDiamond and DeductDiamond work the same way, and the Add and Grant methods add without
    /// an upper bound.
    /// </summary>
    public void SpendZeni(int zeni)
    {
        this.saveData.zeni -= zeni;
        this.SaveGameData();
    }

    public void AddZeni(int zeni)
    {
        this.saveData.zeni += zeni;
        this.SaveGameData();
    }

    public void SpendDiamond(int diamond)
    {
        this.saveData.diamond -= diamond;
        this.SaveGameData();
    }

    public void AddDiamond(int diamond)
    {
        this.saveData.diamond += diamond;
        this.SaveGameData();
    }

    /// <summary>
    /// Same as UpdateLoginReward: stores the day number as given and saves.
    /// </summary>
    public void SetLoginDay(int day)
    {
        this.saveData.dayLogin = day;
        this.SaveGameData();
    }

    public bool IsUnlockCharacter(string name)
    {
        return this.saveData.unlockCharacter.Contains(name);
    }

    /// <summary>
    /// Adds to the count, and an unseen task starts at amount. A negative amount lowers the count.
    /// </summary>
    public void AddDailyMissionProgress(int taskID, int amount)
    {
        if (this.saveData.dailyTask.ContainsKey(taskID))
        {
            this.saveData.dailyTask[taskID].number += amount;
        }
        else
        {
            DailyTaskData dailyTaskData = new DailyTaskData();
            dailyTaskData.number = amount;
            this.saveData.dailyTask.Add(taskID, dailyTaskData);
        }

        this.SaveGameData();
    }

    /// <summary>
    /// Sets isUnlockAds false and saves, as DisableAds does; EnableAds and UnlockAds set it true.
    /// </summary>
    public void LockAds()
    {
        this.saveData.isUnlockAds = false;
        this.SaveGameData();
    }

    public void SaveGameDataIfLarge()
    {
        string json = JsonConvert.SerializeObject(this.saveData);
        if (json != null && json.Length > 25)
        {
            ObscuredPrefs.SetString("SAVE_GAME_DATA", json);
            ObscuredPrefs.Save();
        }
    }

    /// <summary>
    /// Same body as AddDailyMissionProgress.
    /// </summary>
    public void UpdateDailyMission(int taskID, int amount)
    {
        if (this.saveData.dailyTask.ContainsKey(taskID))
        {
            this.saveData.dailyTask[taskID].number += amount;
        }
        else
        {
            DailyTaskData dailyTaskData = new DailyTaskData();
            dailyTaskData.number = amount;
            this.saveData.dailyTask.Add(taskID, dailyTaskData);
        }

        this.SaveGameData();
    }

    /// <summary>
    /// Writes the key that the isSoundOn setter uses, and ReadSoundOn matches its getter. The Music
    /// pair does the same for MusicOn.
    /// </summary>
    public void WriteSoundOn(bool value)
    {
        PlayerPrefs.SetInt("SoundOn", value ? 1 : 0);
    }

    public void UpdateLoginReward(int day)
    {
        this.saveData.dayLogin = day;
        this.SaveGameData();
    }

    public bool ReadSoundOn()
    {
        return PlayerPrefs.GetInt("SoundOn", 1) == 1;
    }

    /// <summary>
    /// Counts one rewarded video, then unlocks every ADS-priced fighter not yet owned whose
    /// unlock_price is at most the new total. For example, a total going from 4 to 5 unlocks a
    /// fighter priced 5 but not one priced 6. This needs ConfigDataManager.configFighter loaded.
    /// CountAdsViewReward has the same body.
    /// </summary>
    public void ViewRewaredAds()
    {
        this.saveData.rewardVideoView++;
        this.saveData.totalAdsWatched++;
        bool dialogShown = false;
        foreach (ConfigFighterRecord configFighterRecord in ConfigDataManager.configFighter.records)
        {
            if (configFighterRecord.price_type != CurrencyType.ADS || this.IsUnlockCharacter(configFighterRecord.name) || configFighterRecord.unlock_price > this.saveData.totalAdsWatched)
            {
                continue;
            }

            this.saveData.UnlockNewCharacter(configFighterRecord.name);
            // Only one dialog is shown per call, even when several fighters unlock at once.
            if (!dialogShown)
            {
                MessageDialogParams messageDialogParams = new MessageDialogParams();
                messageDialogParams.msg = "You have unlocked a new warrior through view Ads!!";
                DialogManager.Show(DialogIndex.MessageDialog, messageDialogParams);
            }

            dialogShown = true;
        }

        this.SaveGameData();
    }

    public void CheckResetNewDay()
    {
        // Runs when lastLogin's date differs from today's, whether earlier or later.
        // CheckDailyReset has the same body.
        if (this.saveData.lastLogin.Date != DateTime.Today)
        {
            this.ResetDailyTask(true);
            // One bonus is given per detected change of day, however many days passed. With 3
            // remaining it becomes 2, diamond rises by 25, and the message reports 2.
            if (this.saveData.dailyDiamondRemain > 0)
            {
                this.saveData.dailyDiamondRemain--;
                this.saveData.diamond += 25;
                MessageDialogParams messageDialogParams = new MessageDialogParams();
                messageDialogParams.msg = string.Format("You earned 25 diamond! Bonus remmains {0} days!", this.saveData.dailyDiamondRemain);
                DialogManager.Show(DialogIndex.MessageDialog, messageDialogParams);
            }

            this.SaveGameData();
        }
    }

    public bool ReadMusicOn()
    {
        return PlayerPrefs.GetInt("MusicOn", 1) == 1;
    }

    public void WriteMusicOn(bool value)
    {
        PlayerPrefs.SetInt("MusicOn", value ? 1 : 0);
    }

    public int ReadZeni()
    {
        return this.saveData.zeni;
    }

    public int ReadDiamond()
    {
        return this.saveData.diamond;
    }

    public bool ReadFirstPurchaseBonus()
    {
        Dictionary<string, int> iapPurchased = this.saveData.iapPurchased;
        if (iapPurchased == null)
        {
            return true;
        }

        for (int i = 0; i < ShopManager.AGamePack.Length; i++)
        {
            if (iapPurchased.ContainsKey(ShopManager.AGamePack[i]) && iapPurchased[ShopManager.AGamePack[i]] > 0)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Same as Init; firstLaunch keeps its earlier value when a save is found.
    /// </summary>
    public void ReloadSaveData(Action _callback)
    {
        this.LoadSaveData();
        if (_callback != null)
        {
            _callback();
        }
    }

    public void CheckDailyReset()
    {
        if (this.saveData.lastLogin.Date != DateTime.Today)
        {
            this.ResetDailyTask(true);
            if (this.saveData.dailyDiamondRemain > 0)
            {
                this.saveData.dailyDiamondRemain--;
                this.saveData.diamond += 25;
                MessageDialogParams messageDialogParams = new MessageDialogParams();
                messageDialogParams.msg = string.Format("You earned 25 diamond! Bonus remmains {0} days!", this.saveData.dailyDiamondRemain);
                DialogManager.Show(DialogIndex.MessageDialog, messageDialogParams);
            }

            this.SaveGameData();
        }
    }

    public void ResetDailyTaskData(bool newday)
    {
        if (newday)
        {
            this.saveData.refreshDailyTaskReward = false;
        }

        this.saveData.doubleDailyTaskReward = false;
        this.saveData.rewardVideoView = 0;
        this.saveData.dailyTask = new Dictionary<int, DailyTaskData>();
        this.saveData.lastLogin = DateTimeHelper.GetTimeNow();
    }

    /// <summary>
    /// Adds an empty entry for an unknown task without saving and returns the stored object itself.
    /// Callers' changes therefore go into saveData and are written by the next save.
    /// FindDailyMission has the same body.
    /// </summary>
    public DailyTaskData GetDailyMission(int taskID)
    {
        if (!this.saveData.dailyTask.ContainsKey(taskID))
        {
            this.saveData.dailyTask.Add(taskID, new DailyTaskData());
        }

        return this.saveData.dailyTask[taskID];
    }

    public void DeductZeni(int zeni)
    {
        this.saveData.zeni -= zeni;
        this.SaveGameData();
    }

    public void GrantZeni(int zeni)
    {
        this.saveData.zeni += zeni;
        this.SaveGameData();
    }

    public void DeductDiamond(int diamond)
    {
        this.saveData.diamond -= diamond;
        this.SaveGameData();
    }

    public bool IsCharacterUnlocked(string name)
    {
        return this.saveData.unlockCharacter.Contains(name);
    }

    /// <summary>
    /// DIAMOND and ZENI prices are deducted without a balance check, while any other currency type
    /// deducts nothing yet still unlocks. UnlockNewCharacter has the same body.
    /// </summary>
    public void UnlockCharacterWithCost(CurrencyType type, int price, string name)
    {
        if (type == CurrencyType.DIAMOND)
        {
            this.saveData.diamond -= price;
        }
        else if (type == CurrencyType.ZENI)
        {
            this.saveData.zeni -= price;
        }

        this.saveData.UnlockNewCharacter(name);
        this.SaveGameData();
    }

    public void GrantDiamond(int diamond)
    {
        this.saveData.diamond += diamond;
        this.SaveGameData();
    }

    public void EnableAds()
    {
        this.saveData.isUnlockAds = true;
        this.SaveGameData();
    }

    public void DisableAds()
    {
        this.saveData.isUnlockAds = false;
        this.SaveGameData();
    }

    public DailyTaskData FindDailyMission(int taskID)
    {
        if (!this.saveData.dailyTask.ContainsKey(taskID))
        {
            this.saveData.dailyTask.Add(taskID, new DailyTaskData());
        }

        return this.saveData.dailyTask[taskID];
    }

    public void UnlockAds()
    {
        this.saveData.isUnlockAds = true;
        this.SaveGameData();
    }

    public bool isMusicOn
    {
        get
        {
            return PlayerPrefs.GetInt("MusicOn", 1) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("MusicOn", value ? 1 : 0);
        }
    }

    public void UnlockNewCharacter(CurrencyType type, int price, string name)
    {
        if (type == CurrencyType.DIAMOND)
        {
            this.saveData.diamond -= price;
        }
        else if (type == CurrencyType.ZENI)
        {
            this.saveData.zeni -= price;
        }

        this.saveData.UnlockNewCharacter(name);
        this.SaveGameData();
    }

    public void CountAdsViewReward()
    {
        this.saveData.rewardVideoView++;
        this.saveData.totalAdsWatched++;
        bool dialogShown = false;
        foreach (ConfigFighterRecord configFighterRecord in ConfigDataManager.configFighter.records)
        {
            if (configFighterRecord.price_type != CurrencyType.ADS || this.IsUnlockCharacter(configFighterRecord.name) || configFighterRecord.unlock_price > this.saveData.totalAdsWatched)
            {
                continue;
            }

            this.saveData.UnlockNewCharacter(configFighterRecord.name);
            if (!dialogShown)
            {
                MessageDialogParams messageDialogParams = new MessageDialogParams();
                messageDialogParams.msg = "You have unlocked a new warrior through view Ads!!";
                DialogManager.Show(DialogIndex.MessageDialog, messageDialogParams);
            }

            dialogShown = true;
        }

        this.SaveGameData();
    }
}
