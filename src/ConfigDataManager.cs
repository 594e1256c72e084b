/*
 * Loads five ScriptableObject tables from Resources/DataTable into static fields, one after
 * another inside a coroutine, and calls the callback once all five are set. Because the fields are
 * static, other classes such as DataManager read them through the type name, and each stays null
 * until the coroutine reaches it. Init and StartConfigLoad start the same coroutine.
 */
using System;
using System.Collections;
using UnityEngine;

public class ConfigDataManager : SingletonMono<ConfigDataManager>
{
    public static ConfigBattleMap configBattleMap;

    public static ConfigFighter configFighter;

    public static ConfigAI configAI;

    public static ConfigGameMode configGameMode;

    public static ConfigDailyMission configDailyMission;

    private IEnumerator LoadConfigs(Action callBack)
    {
        // Resources.Load runs synchronously. The as cast gives null when the asset is missing or
        // of another type, and Unity's bool conversion of a null object is false, so each wait
        // loop passes only when its table loaded.
        configBattleMap = Resources.Load("DataTable/ConfigBattleMap", typeof(ScriptableObject)) as ConfigBattleMap;
        while (!configBattleMap)
        {
            yield return null;
        }

        configFighter = Resources.Load("DataTable/ConfigFighter", typeof(ScriptableObject)) as ConfigFighter;
        while (!configFighter)
        {
            yield return null;
        }

        configAI = Resources.Load("DataTable/ConfigAI", typeof(ScriptableObject)) as ConfigAI;
        while (!configAI)
        {
            yield return null;
        }

        configGameMode = Resources.Load("DataTable/ConfigGameMode", typeof(ScriptableObject)) as ConfigGameMode;
        while (!configGameMode)
        {
            yield return null;
        }

        configDailyMission = Resources.Load("DataTable/ConfigDailyMission", typeof(ScriptableObject)) as ConfigDailyMission;
        while (!configDailyMission)
        {
            yield return null;
        }

        if (callBack != null)
        {
            callBack();
        }

        yield return null;
    }

    public void Init(Action callBack)
    {
        StartCoroutine(LoadConfigs(callBack));
    }

    public void StartConfigLoad(Action callBack)
    {
        StartCoroutine(LoadConfigs(callBack));
    }
}
