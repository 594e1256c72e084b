/*
 * Keeps one player's saved state in private fields: two currencies, unlocked character names,
 * ad-watch counters, boost levels, daily tasks, purchase counts, difficulty and three dates. Every
 * field can be read and written both through get/set methods, with extra same-effect aliases, and
 * through a public property. All of these paths touch the same field, so a write made one way is
 * seen by the others. No member validates, clamps or copies a value. The list and dictionaries are
 * stored and returned by reference, so a caller editing a returned collection edits the saved
 * state directly.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class GameSaveData
{
    /// <summary>
    /// InitData does not touch this, so it stays 0 on a new object until a setter or the
    /// codeVersion property writes it.
    /// </summary>
    private int _codeVersion;
    /// <summary>
    /// Null on a new object until InitData or a setter gives it a list; UnlockNewCharacter and
    /// AddUnlockedCharacter call Add on it and throw NullReferenceException while it is null.
    /// </summary>
    private List<string> _unlockCharacter;
    private bool _isUnlockAds;
    private int _zeni;
    private int _diamond;
    private bool _buffgold;
    private int _dayLogin;
    private int _rewardVideoView;
    private bool _doubleDailyTaskReward;
    private bool _refreshDailyTaskReward;
    private int _dailyDiamondRemain;
    private int _futureAdsWatched;
    private int _friezaAdsWatched;
    private int _blueVegetaAdsWatched;
    private int _totalAdsWatched;
    private int _boostPower;
    private int _boostHp;
    private int _boostKi;
    /// <summary>
    /// InitData never creates this dictionary, so it stays null until SetDailyTask or the dailyTask
    /// property assigns one.
    /// </summary>
    private Dictionary<int, DailyTaskData> _dailyTask;
    /// <summary>
    /// Keyed by string with an int per key; only callers fill it, since no member here adds
    /// entries.
    /// </summary>
    private Dictionary<string, int> _iapPurchased;
    private GameDifficult _gameDifficult;
    private int _lastHeroChoose;
    /// <summary>
    /// Written only through SetLastLogin and the lastLogin property; a new object holds
    /// DateTime.MinValue.
    /// </summary>
    private DateTime _lastLogin;
    private DateTime _lastFreeCasino;
    private DateTime _starterPackTime;

    /// <summary>
    /// Resets only the login count, the two currencies, the ad-view count, the last hero, two dates,
    /// the unlock list and the purchase record (made empty). Boosts, flags, the other ad counters,
    /// daily tasks, difficulty and last login keep whatever they held. On a new object those are 0, false, null,
    /// the enum's zero value and DateTime.MinValue.
    /// </summary>
    public void InitData()
    {
        _dayLogin = 0;
        _zeni = 0;
        _diamond = 0;
        _rewardVideoView = 0;
        _lastHeroChoose = 0;
        // Set one year before the current local time, so the span from this value to now starts at
        // about a year; a check for 24 hours having passed, for example, finds it already met.
        _lastFreeCasino = DateTime.Now.AddYears(-1);
        // DateTime.Now is local time, so both dates set here carry the device's offset; comparing
        // them with UTC values would be off by that offset.
        _starterPackTime = DateTime.Now;
        // Fresh collections replace any held before, dropping previously unlocked names and
        // purchase counts.
        _unlockCharacter = new List<string>();
        _iapPurchased = new Dictionary<string, int>();
    }

    /// <summary>
    /// Appends without checking for duplicates, so unlocking the same name twice leaves two
    /// entries; AddUnlockedCharacter does the same.
    /// </summary>
    public void UnlockNewCharacter(string name)
    {
        _unlockCharacter.Add(name);
    }

    #region Get and Set

    /// <summary>
    /// Set, Get, Assign, Read, Write and IsOn variants below that share a field are
    /// interchangeable; each only copies the value in or out.
    /// </summary>
    public void SetIsUnlockAds(bool value)
    {
        _isUnlockAds = value;
    }

    public bool GetIsUnlockAds()
    {
        return _isUnlockAds;
    }

    public void AssignIsUnlockAds(bool value)
    {
        _isUnlockAds = value;
    }

    public void SetRefreshDailyTaskReward(bool value)
    {
        _refreshDailyTaskReward = value;
    }

    public bool GetRefreshDailyTaskReward()
    {
        return _refreshDailyTaskReward;
    }

    public bool ReadRefreshDailyTaskReward()
    {
        return _refreshDailyTaskReward;
    }

    /// <summary>
    /// Stores the value as given, negatives included; a caller adding a reward to int.MaxValue
    /// (2147483647) gets a negative total under C#'s default unchecked arithmetic, and this setter
    /// stores that result unchanged.
    /// </summary>
    public void SetZeni(int value)
    {
        _zeni = value;
    }

    public int GetZeni()
    {
        return _zeni;
    }

    public void SetDayLogin(int value)
    {
        _dayLogin = value;
    }

    public int GetDayLogin()
    {
        return _dayLogin;
    }

    public void SetDiamond(int value)
    {
        _diamond = value;
    }

    public int GetDiamond()
    {
        return _diamond;
    }

    public void SetBuffgold(bool value)
    {
        _buffgold = value;
    }

    public bool GetBuffgold()
    {
        return _buffgold;
    }

    public void SetRewardVideoView(int value)
    {
        _rewardVideoView = value;
    }

    public int GetRewardVideoView()
    {
        return _rewardVideoView;
    }

    public int ReadRewardVideoView()
    {
        return _rewardVideoView;
    }

    public void SetDoubleDailyTaskReward(bool value)
    {
        _doubleDailyTaskReward = value;
    }

    public bool GetDoubleDailyTaskReward()
    {
        return _doubleDailyTaskReward;
    }

    public bool IsDoubleDailyTaskRewardOn()
    {
        return _doubleDailyTaskReward;
    }

    public void SetFutureAdsWatched(int value)
    {
        _futureAdsWatched = value;
    }

    public int GetFutureAdsWatched()
    {
        return _futureAdsWatched;
    }

    public void SetFriezaAdsWatched(int value)
    {
        _friezaAdsWatched = value;
    }

    public void AssignFriezaAdsWatched(int value)
    {
        _friezaAdsWatched = value;
    }

    public int GetFriezaAdsWatched()
    {
        return _friezaAdsWatched;
    }

    public int ReadFriezaAdsWatched()
    {
        return _friezaAdsWatched;
    }

    public void SetBlueVegetaAdsWatched(int value)
    {
        _blueVegetaAdsWatched = value;
    }

    public int GetBlueVegetaAdsWatched()
    {
        return _blueVegetaAdsWatched;
    }

    /// <summary>
    /// Nothing in this class refills or lowers this count; it changes only when a caller writes it.
    /// </summary>
    public void SetDailyDiamondRemain(int value)
    {
        _dailyDiamondRemain = value;
    }

    public int GetDailyDiamondRemain()
    {
        return _dailyDiamondRemain;
    }

    public void SetTotalAdsWatched(int value)
    {
        _totalAdsWatched = value;
    }

    public int GetTotalAdsWatched()
    {
        return _totalAdsWatched;
    }

    public void SetBoostPower(int value)
    {
        _boostPower = value;
    }

    public int GetBoostPower()
    {
        return _boostPower;
    }

    public int ReadBoostPower()
    {
        return _boostPower;
    }

    public void SetBoostHp(int value)
    {
        _boostHp = value;
    }

    public int GetBoostHp()
    {
        return _boostHp;
    }

    public void SetBoostKi(int value)
    {
        _boostKi = value;
    }

    public int GetBoostKi()
    {
            return _boostKi;
    }

    public void SetLastHeroChoose(int value)
    {
        _lastHeroChoose = value;
    }

    public int GetLastHeroChoose()
    {
        return _lastHeroChoose;
    }

    /// <summary>
    /// Keeps the caller's dictionary itself, not a copy, so later changes the caller makes show up
    /// here; null is accepted.
    /// </summary>
    public void SetDailyTask(Dictionary<int, DailyTaskData> value)
    {
        _dailyTask = value;
    }

    /// <summary>
    /// Returns the stored dictionary itself, which is null until one has been set.
    /// </summary>
    public Dictionary<int, DailyTaskData> GetDailyTask()
    {
        return _dailyTask;
    }

    /// <summary>
    /// Stored by reference like the daily task dictionary, but InitData creates it empty, so it is null
    /// only on an object that was never initialised or set.
    /// </summary>
    public void SetIapPurchased(Dictionary<string, int> value)
    {
        _iapPurchased = value;
    }

    public Dictionary<string, int> GetIapPurchased()
    {
        return _iapPurchased;
    }

    /// <summary>
    /// The difficulty can be written four ways (this method, WriteGameDifficulty,
    /// AssignGameDifficulty and the gameDifficult property), all to the same field.
    /// </summary>
    public void SetGameDifficult(GameDifficult value)
    {
        _gameDifficult = value;
    }

    public GameDifficult GetGameDifficult()
    {
        return _gameDifficult;
    }

    public void WriteGameDifficulty(GameDifficult value)
    {
        _gameDifficult = value;
    }

    public void AssignGameDifficulty(GameDifficult value)
    {
        _gameDifficult = value;
    }

    /// <summary>
    /// This field has three setters plus the property; InitData is the only member that derives a
    /// value for it rather than copying one in.
    /// </summary>
    public void SetLastFreeCasino(DateTime value)
    {
        _lastFreeCasino = value;
    }

    public DateTime GetLastFreeCasino()
    {
        return _lastFreeCasino;
    }

    public void WriteLastFreeCasino(DateTime value)
    {
        _lastFreeCasino = value;
    }

    public void AssignLastFreeCasino(DateTime value)
    {
        _lastFreeCasino = value;
    }

    public void SetStarterPackTime(DateTime value)
    {
        _starterPackTime = value;
    }

    public DateTime GetStarterPackTime()
    {
        return _starterPackTime;
    }

    public void AssignStarterPackTime(DateTime value)
    {
        _starterPackTime = value;
    }

    public void SetLastLogin(DateTime value)
    {
        _lastLogin = value;
    }

    public DateTime GetLastLogin()
    {
        return _lastLogin;
    }

    /// <summary>
    /// Same effect as UnlockNewCharacter; both need the list to be non-null.
    /// </summary>
    public void AddUnlockedCharacter(string name)
    {
        _unlockCharacter.Add(name);
    }

    /// <summary>
    /// Replaces the list reference, so the old list is no longer tracked, and passing null makes
    /// later Add calls throw.
    /// </summary>
    public void SetUnlockedCharacters(List<string> value)
    {
        _unlockCharacter = value;
    }

    public void AssignUnlockedCharacters(List<string> value)
    {
        _unlockCharacter = value;
    }

    /// <summary>
    /// Returns the live list; adding to it has the same effect as AddUnlockedCharacter.
    /// </summary>
    public List<string> GetUnlockedCharacters()
    {
        return _unlockCharacter;
    }

    /// <summary>
    /// SetCodeVersion, AssignCodeVersion and the codeVersion property all write the same field, and
    /// no member derives or checks its value.
    /// </summary>
    public void SetCodeVersion(int value)
    {
        _codeVersion = value;
    }

    public void AssignCodeVersion(int value)
    {
        _codeVersion = value;
    }

    public int GetCodeVersion()
    {
        return _codeVersion;
    }

    #endregion

    /// <summary>
    /// The properties from here on give field-style access to the same private fields as the
    /// methods above, with no logic of their own.
    /// </summary>
    public int friezaAdsWatched
    {
        get
        {
            return _friezaAdsWatched;
        }
        set
        {
            _friezaAdsWatched = value;
        }
    }

    /// <summary>
    /// Getting or setting this shares the list reference with GetUnlockedCharacters and
    /// SetUnlockedCharacters.
    /// </summary>
    public List<string> unlockCharacter
    {
        get
        {
            return _unlockCharacter;
        }
        set
        {
            _unlockCharacter = value;
        }
    }

    public bool isUnlockAds
    {
        get
        {
            return _isUnlockAds;
        }
        set
        {
            _isUnlockAds = value;
        }
    }

    public int zeni
    {
        get
        {
            return _zeni;
        }
        set
        {
            _zeni = value;
        }
    }

    public int diamond
    {
        get
        {
            return _diamond;
        }
        set
        {
            _diamond = value;
        }
    }

    public bool buffgold
    {
        get
        {
            return _buffgold;
        }
        set
        {
            _buffgold = value;
        }
    }

    public int codeVersion
    {
        get
        {
            return _codeVersion;
        }
        set
        {
            _codeVersion = value;
        }
    }

    public int dayLogin
    {
        get
        {
            return _dayLogin;
        }
        set
        {
            _dayLogin = value;
        }
    }

    public int rewardVideoView
    {
        get
        {
            return _rewardVideoView;
        }
        set
        {
            _rewardVideoView = value;
        }
    }

    public bool doubleDailyTaskReward
    {
        get
        {
            return _doubleDailyTaskReward;
        }
        set
        {
            _doubleDailyTaskReward = value;
        }
    }

    public int blueVegetaAdsWatched
    {
        get
        {
            return _blueVegetaAdsWatched;
        }
        set
        {
            _blueVegetaAdsWatched = value;
        }
    }

    public int dailyDiamondRemain
    {
        get
        {
            return _dailyDiamondRemain;
        }
        set
        {
            _dailyDiamondRemain = value;
        }
    }

    public int futureAdsWatched
    {
        get
        {
            return _futureAdsWatched;
        }
        set
        {
            _futureAdsWatched = value;
        }
    }

    public bool refreshDailyTaskReward
    {
        get
        {
            return _refreshDailyTaskReward;
        }
        set
        {
            _refreshDailyTaskReward = value;
        }
    }

    public int totalAdsWatched
    {
        get
        {
            return _totalAdsWatched;
        }
        set
        {
            _totalAdsWatched = value;
        }
    }

    public int boostPower
    {
        get
        {
            return _boostPower;
        }
        set
        {
            _boostPower = value;
        }
    }

    public int boostHp
    {
        get
        {
            return _boostHp;
        }
        set
        {
            _boostHp = value;
        }
    }

    public int boostKi
    {
        get
        {
            return _boostKi;
        }
        set
        {
            _boostKi = value;
        }
    }

    public int lastHeroChoose
    {
        get
        {
            return _lastHeroChoose;
        }
        set
        {
            _lastHeroChoose = value;
        }
    }

    /// <summary>
    /// Same reference as GetIapPurchased; assigning null here replaces the empty dictionary
    /// InitData created.
    /// </summary>
    public Dictionary<string, int> iapPurchased
    {
        get
        {
            return _iapPurchased;
        }
        set
        {
            _iapPurchased = value;
        }
    }

    public GameDifficult gameDifficult
    {
        get
        {
            return _gameDifficult;
        }
        set
        {
            _gameDifficult = value;
        }
    }

    /// <summary>
    /// Same reference as GetDailyTask, so it reads null until one is assigned.
    /// </summary>
    public Dictionary<int, DailyTaskData> dailyTask
    {
        get
        {
            return _dailyTask;
        }
        set
        {
            _dailyTask = value;
        }
    }

    /// <summary>
    /// Besides SetLastLogin, this is the only way to change the last login, since InitData skips
    /// it.
    /// </summary>
    public DateTime lastLogin
    {
        get
        {
            return _lastLogin;
        }
        set
        {
            _lastLogin = value;
        }
    }

    public DateTime lastFreeCasino
    {
        get
        {
            return _lastFreeCasino;
        }
        set
        {
            _lastFreeCasino = value;
        }
    }

    /// <summary>
    /// Shares the field that InitData sets to the moment of initialisation.
    /// </summary>
    public DateTime starterPackTime
    {
        get
        {
            return _starterPackTime;
        }
        set
        {
            _starterPackTime = value;
        }
    }
}
