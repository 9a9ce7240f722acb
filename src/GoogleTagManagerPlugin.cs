using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleTagManagerPlugin : Singleton<GoogleTagManagerPlugin>
{
    //here goes container id from google tag manager
    public string containerID;

    //id of the container to be loaded during IOS initlaisation
    public string IOSContainerID;

    //[Android Specfic]
    //here goes the name of the binary version of the container ( ex. container.bin )
    public string binaryContainerName;

    //should the GoogleTag print messages to the debugLog
    private bool debugMode;

    //reference to the Google Tag Manager in the MSDK
    private AndroidJavaObject GTMPlugin;

    //flag to track wheter the container loaded successfully
    private bool loaded;

    //stored values of variables , contianer, expeiments
    private List<CachedValue<double>> cachedDoubles = new List<CachedValue<double>>();
    private List<CachedValue<long>> cachedLongs = new List<CachedValue<long>>();
    private List<CachedValue<string>> cachedStrings = new List<CachedValue<string>>();
    private List<CachedValue<bool>> cachedBools = new List<CachedValue<bool>>();

    //struct holding informaton about when the value was refreshed along the actual value
    public class CachedValue<T>
    {
        public T value;
        public string name;
        public DateTime refreshedTime;
        public float timeToCache;

        public CachedValue(string name, T value)
        {
            this.name = name;
            this.value = value;
            this.refreshedTime = DateTime.Now;
            this.timeToCache = UnityEngine.Random.Range(1f, 1.5f);
        }
    }

    private GoogleTagEditorMode googleTagEditor;

    private void PushCustomConditionsToDataLayer()
    {
    }

    private void Initialize()
    {
        PushCustomConditionsToDataLayer();

        PushValueToDataLayer("expID", PlayerPrefs.GetString("GTM_EXP_ID"));


        bool NewPlayer = (!PlayerPrefs.HasKey("GTM_OLD_PLAYER"));
        PushValueToDataLayer("IsNewPlayer", NewPlayer.ToString());

        bool NeverHadExp = (!PlayerPrefs.HasKey("GTM_HAD_EXP"));
        PushValueToDataLayer("NeverHadExp", NeverHadExp.ToString());

        LoadContainer();

        string expKey = GetString("expKey", true);

        //id is it default container when the plugin fails to load the container
        if (!IsDefault())
        {
            //check if the plugion doesnt have already have an specific experiment ID stored
            //e.g it could be loading first time
            if (expKey == string.Empty || expKey == null)
            {
                //start with empty , non-experiemnt value
                string tempExpKey = string.Empty;

                //in here we store the characteristic of the experiemnt variant ( S1-60% - p1, s2-10% - p2 etc )
                string expWeights = GetString("ExperimentWeights", true);

                //convert the string for in list of the ExpIDs depending on the distribution
                List<string> expIDList = GetExpIDList(expWeights);


                PushValueToDataLayer("expID", "0");

                //until we will find one container with the expKey defined and needs to be loaded again into the container
                while (tempExpKey.Length == 0 && expIDList.Count > 0)
                {
                    //get the first one, in case someone would set the experiment width 2 % and find a way to load the container
                    //next time it would load the other container with different distribution in the same time ( not NOT - total 2- 98%)
                    string tempExpID = expIDList[0];
                    //remove it since we need it only once
                    expIDList.RemoveAt(0);

                    //define the expID that would be loaded
                    PushValueToDataLayer("expID", tempExpID);

                    //try to load the container with it
                    LoadContainer();

                    //check if the container had any experiment defined
                    tempExpKey = GetString("expKey", true) ?? string.Empty;

                    //the container had defined some experment
                    if (tempExpKey.Length > 0)
                    {
                        //player had experiment for this session
                        PlayerPrefs.SetString("GTM_HAD_EXP", "True");
                        //end the loop - we found the container with experiment
                        break;
                    }
                }

                //store for further use
                PlayerPrefs.SetString("GTM_EXP_ID", tempExpKey);
            }
            else
            {
                //store for further use
                PlayerPrefs.SetString("GTM_EXP_ID", expKey);
            }
        }
        else
        {
            //store for further use
            PlayerPrefs.SetString("GTM_EXP_ID", expKey);
        }

        //player is now not the new one
        PlayerPrefs.SetString("GTM_OLD_PLAYER", "True");
    }

    private void LoadContainer()
    {
        loaded = GTMPlugin.Call<bool>("Initialize", containerID, binaryContainerName, debugMode);
    }

    /// <summary>
    /// Unity Awake method
    /// </summary>
    private void Awake()
    {
        base.Awake();
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        GTMPlugin = new AndroidJavaObject("com.telrenex.gtm.GTMPlugin", currentActivity, this.gameObject.name);

        Initialize();

        if (!loaded)
        {
            Debug.LogError("TagManagerLoadError");
        }

        if (debugMode)
        {
            Debug.Log("GoogleTagManager IsDefault: " + IsDefault().ToString());
        }
    }

    /// <summary>
    /// Gets the value of string type
    /// </summary>
    /// <param name="valueName">Name of the variable</param>
    /// <param name="forceRefresh">Should the value be refreshed instead of using cached value</param>
    /// <returns></returns>
    public string GetString(string valueName, bool forceRefresh = false)
    {
        return GetValue<string>(valueName, cachedStrings, forceRefresh);
    }

    /// <summary>
    /// Gets the value of bool type
    /// </summary>
    /// <param name="valueName">Name of the variable</param>
    /// <param name="forceRefresh">Should the value be refreshed instead of using cached value</param>
    /// <returns></returns>
    public bool GetBool(string valueName, bool forceRefresh = false)
    {
        return GetValue<bool>(valueName, cachedBools, forceRefresh);
    }

    /// <summary>
    /// Gets the value of int type
    /// </summary>
    /// <param name="valueName">Name of the variable</param>
    /// <param name="forceRefresh">Should the value be refreshed instead of using cached value</param>
    /// <returns></returns>
    public int GetInt(string valueName, bool forceRefresh = false)
    {
        return Convert.ToInt32(GetLong(valueName, forceRefresh));
    }

    /// <summary>
    /// Gets the value of long type
    /// </summary>
    /// <param name="valueName">Valume Name</param>
    /// <param name="forceRefresh">Should the value be refreshed instead of using cached value</param>
    /// <returns></returns>
    public long GetLong(string valueName, bool forceRefresh = false)
    {
        return GetValue<long>(valueName, cachedLongs, forceRefresh);
    }

    /// <summary>
    /// Gets the value of float type
    /// </summary>
    /// <param name="valueName">Valume Name</param>
    /// <param name="forceRefresh">Should the value be refreshed instead of using cached value</param>
    /// <returns></returns>
    public float GetFloat(string valueName, bool forceRefresh = false)
    {
        return Convert.ToSingle(GetDouble(valueName, forceRefresh));
    }

    /// <summary>
    /// Gets the value of double type
    /// </summary>
    /// <param name="valueName">Name of the variable</param>
    /// <param name="forceRefresh">Should the value be refreshed instead of using cached value</param>
    /// <returns></returns>
    public double GetDouble(string valueName, bool forceRefresh = false)
    {
        return GetValue<double>(valueName, cachedDoubles, forceRefresh);
    }

    /// <summary>
    /// Gets the value with given variable name from the container
    /// </summary>
    /// <typeparam name="T">Type of the value</typeparam>
    /// <param name="valueName">Name of the variable</param>
    /// <returns></returns>
    private T GetContainerValue<T>(string valueName)
    {
        if (typeof(T) == typeof(string))
        {
            return GTMPlugin.Call<T>("GetString", valueName);
        }
        else if (typeof(T) == typeof(bool))
        {
            return GTMPlugin.Call<T>("GetBool", valueName);
        }
        else if (typeof(T) == typeof(long))
        {
            return GTMPlugin.Call<T>("GetLong", valueName);
        }
        else if (typeof(T) == typeof(double))
        {
            return GTMPlugin.Call<T>("GetDouble", valueName);
        }
        else
        {
            return default(T);
        }
    }

    /// <summary>
    /// Gets the value either from cache or container
    /// </summary>
    /// <typeparam name="T">Type of the value</typeparam>
    /// <param name="valueName">Name of the variable</param>
    /// <param name="cachedList">List of cached values to be searched</param>
    /// <param name="forceRefresh">Should the value be refreshed instead of using cached value</param>
    /// <returns></returns>
    private T GetValue<T>(string valueName, List<CachedValue<T>> cachedList, bool forceRefresh)
    {
        //tells is the value was taken from the cache or from the container
        bool isCached = false;

        //search the cache
        CachedValue<T> cachedValue = cachedList.Find(x => x.name == valueName);

        //value as does not exist in the cache, get it from the container
        if (forceRefresh || cachedValue == null || (DateTime.Now - cachedValue.refreshedTime).TotalHours > cachedValue.timeToCache)
        {
            T value = GetContainerValue<T>(valueName);

            if (cachedList.Contains(cachedValue))
            {
                cachedList.Remove(cachedValue);
            }

            //cache the new one now
            cachedValue = new CachedValue<T>(valueName, value);
            cachedList.Add(cachedValue);

            isCached = false;
        }
        else
        {
            isCached = true;
        }

        //return the cached value
        if (debugMode)
        {
            Debug.Log("GoogleTagManager variable ( cached - " + isCached.ToString() + "): " + valueName + " = " + cachedValue.value.ToString());
        }

        return cachedValue.value;
    }

    public void PushValueToDataLayer(string key, string value)
    {
        GTMPlugin.Call("PushValueToDataLayer", key, value);
    }

    public string GetValueFromDataLayer(string key)
    {
        return GTMPlugin.Call<string>("GetValueFromDataLayer", key);
    }

    /// <summary>
    /// Refreshes the container version
    /// Values must be read again from the container by calling Get<Type>
    /// </summary>
    public void Refresh()
    {
        GTMPlugin.Call("Refresh");
    }

    /// <summary>
    /// Gets the time of last refresh in miliseconds
    /// </summary>
    /// <returns></returns>
    public long GetLastRefreshTime()
    {
        return GTMPlugin.Call<long>("GetLastRefreshTime");
    }

    #region MISC API

    /// <summary>
    /// Gets the default boolean ( wheter the plugin successfully loaded a container or not )
    /// </summary>
    /// <returns></returns>
    public bool IsDefault()
    {
        return GTMPlugin.Call<bool>("IsDefault");
    }
    #endregion

    #region Misc

    /// <summary>
    /// Wheter the plugin loaded a container or not
    /// </summary>
    /// <returns></returns>
    public bool IsLoaded()
    {
        return loaded;
    }

    /// <summary>
    /// Simple contains function specific for arrays
    /// </summary>
    /// <param name="array">Array to be searched</param>
    /// <param name="target">String to be found</param>
    /// <returns></returns>
    private bool StringArrayContains(string[] array, string target)
    {
        foreach (string s in array)
        {
            if (s == target)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Provide the expIDs based on the weights
    /// </summary>
    private List<string> GetExpIDList(string weightsText)
    {
        //final list with expIDs ordered randomly
        List<string> IDsOrdered = new List<string>();
        //list with expID in sorted way ( lets say id 1: 00, id2: 001, id3: 11 etc)
        List<string> IDsSorted = new List<string>();

        if (weightsText.Length == 0)
        {
            return IDsOrdered;
        }

        weightsText = weightsText.TrimEnd(';');
        string[] rawValues = weightsText.Split(';');

        foreach (string s in rawValues)
        {
            //get expID, weight
            string[] split = s.Split('-');

            for (int i = 0; i < (int.Parse(split[1])); i++)
            {
                IDsSorted.Add(split[0]);
            }
        }

        int listCount = IDsSorted.Count;

        for (int i = listCount - 1; i >= 0; --i)
        {
            int rndIndex = UnityEngine.Random.Range(0, i + 1);
            IDsOrdered.Add(IDsSorted[rndIndex]);
            IDsSorted.RemoveAt(rndIndex);
        }

        return IDsOrdered;
    }
    #endregion
}
