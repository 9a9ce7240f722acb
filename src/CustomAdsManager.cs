/*
 * Decides at startup whether to show a cross-promo ad. When EnableHouseAds is true, it rebuilds
 * the game list from the JSON that PlayFabManager cached in PlayerPrefs, and keeps the list only
 * if every expected image file exists under persistentDataPath. It then picks one game by weight
 * and asks FullScreenCustomAdsManager to show it; otherwise it hands control straight to
 * PlayFabSceneManager. The image-name prefixes built here must match the file names PlayFabManager
 * saves.
 */
using CrossPromoSimpleJSON;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CustomAdsManager : MonoBehaviour
{
    [SerializeField] private PlayFabSceneManager playFabSceneManager;

    private List<GamesInfo> gamesInfo;

    [HideInInspector] public string FullScreenAdsGameName;
    [HideInInspector] public string ButtonAdsGameName;

    private bool gameIsSelected;

    private bool startDownload;

    public static bool IsCustomAdShowing { get; set; }

    #region Properties
    public static bool EnableHouseAds
    {
        get { return GTMParameters.EnableCrossPromoAds; }
    }
    #endregion

    #region Methods
    void Awake()
    {
        gamesInfo = new List<GamesInfo>();
    }

    void Start()
    {
        bool IsCrossPromoAdsEnabled;

        // Any exception from reading the flag counts as disabled, so startup still reaches the
        // game scene.
        try
        {
            IsCrossPromoAdsEnabled = CustomAdsManager.EnableHouseAds;
        }
        catch (Exception)
        {
            IsCrossPromoAdsEnabled = false;
        }

        if (IsCrossPromoAdsEnabled)
            LoadAds();
        else
        {
            playFabSceneManager.LoadGameScene();
        }
    }

    private void LoadAds()
    {
        LoadGamesInfo();

        // Called for its side effect: if any listed game lacks its image files, the cached JSON
        // and the list are cleared, so the count check below falls through to loading the game
        // scene.
        IsDownloadAllContent();

        if (gamesInfo.Count > 0)
        {
            SelectGamesToAds();
            FullScreenCustomAdsManager fullScreenCustomAdsManager = FindObjectOfType<FullScreenCustomAdsManager>();

            if (fullScreenCustomAdsManager != null && gameIsSelected)
                fullScreenCustomAdsManager.LoadFullScreenAds();
            else
                playFabSceneManager.LoadGameSceneInNextFrame();
        }
        else
        {
            gameIsSelected = false;
            CustomAdsManager.IsCustomAdShowing = false;
            playFabSceneManager.LoadGameSceneInNextFrame();
        }
    }

    public void LoadButtonAdsAfterDownload()
    {
        LoadGamesInfo();

        SelectGamesToAds();
    }

    private void LoadGamesInfo()
    {
        // A missing key reads as an empty string, so nothing is parsed until PlayFabManager has
        // stored a list.
        string JSONString = PlayerPrefs.GetString("CROSSPROMO_GAMES_INFO_JSON_STRING");

        if (JSONString != string.Empty)
        {
            JSONArray array = (JSONArray)JSON.Parse(PlayerPrefs.GetString("CROSSPROMO_GAMES_INFO_JSON_STRING"));

            // Entries are appended to gamesInfo, which is not cleared first. An entry missing
            // GameName, GameID, Probability or Version is logged and skipped, and a missing
            // HaveIcon means false.
            for (int i = 0; i < array.Count; i++)
            {

                if (array.AsArray[i]["GameName"] != null && array.AsArray[i]["GameID"] != null && array.AsArray[i]["Probability"] != null && array.AsArray[i]["Version"] != null)
                    gamesInfo.Add(new GamesInfo(array.AsArray[i]["GameName"].Value, array.AsArray[i]["GameID"].Value, array.AsArray[i]["HaveIcon"] != null ? array.AsArray[i]["HaveIcon"].AsBool : false, array.AsArray[i]["Probability"].AsFloat, array.AsArray[i]["Version"].AsFloat));
                else
                    Debug.LogError("CrossPromo : parsing problem " + (array.AsArray[i]["GameName"] != null) + " :: " + (array.AsArray[i]["GameID"] != null) + "::" + (array.AsArray[i]["Probability"] != null) + "::" + (array.AsArray[i]["Version"] != null));
            }
        }
    }

    public bool CanShowAds()
    {
        // True only after a game was selected and every listed game's images are still on disk;
        // the disk check can clear the list as a side effect.
        return gamesInfo != null && gameIsSelected && IsDownloadAllContent();
    }

    private bool IsDownloadAllContent()
    {
        if (gamesInfo == null || gamesInfo.Count == 0)
            return false;

        // Each game needs FullScreen<GameName>.jpg and, when HaveIcon is set, Icon<GameName>.jpg;
        // one missing file clears everything.
        foreach (var item in gamesInfo)
        {
            String filePath = Application.persistentDataPath + "/FullScreen" + item.GameName + ".jpg";

            bool isDownloaded = File.Exists(filePath);

            if (item.HaveIcon)
                isDownloaded = isDownloaded && File.Exists(Application.persistentDataPath + "/Icon" + item.GameName + ".jpg");

            if (!isDownloaded)
            {
                Debug.LogWarning("CrossPromo: clearing bc path doesnt exists " + Application.persistentDataPath + "/FullScreen" + item.GameName + ".jpg");
                this.ClearAll();
                return isDownloaded;
            }
        }

        return true;
    }

    private void ClearAll()
    {
        // Emptying the cached JSON makes PlayFabManager queue every image again on its next pass
        // over the list.
        PlayerPrefs.SetString("CROSSPROMO_GAMES_INFO_JSON_STRING", string.Empty);
        gamesInfo.Clear();
    }

    private void SelectGamesToAds()
    {
        if (gamesInfo.Count == 0) return;
        string randomGameName = RandomGame();

        bool haveIcon = gamesInfo.First(v => v.GameName.Equals(randomGameName)).HaveIcon;

        // ButtonAdsGameName is only assigned when the chosen game has an icon, so otherwise it
        // keeps any earlier value.
        if (haveIcon)
            ButtonAdsGameName = "Icon" + randomGameName;

        // The prefix mirrors the saved file name, so FullScreenCustomAdsManager only appends .jpg
        // to find the image.
        FullScreenAdsGameName = "FullScreen" + randomGameName;
        
        gameIsSelected = ButtonAdsGameName != null && FullScreenAdsGameName != null ? true : false;
    }

    private string RandomGame()
    {
        // Generate a random sample from the OrderBy probability
        float choice = UnityEngine.Random.value;
        // Walks the games in ascending Probability, summing weights until the total reaches
        // Random.value in [0, 1]. Example: with weights 0.2, 0.3 and 0.5 and a roll of 0.45, the
        // totals are 0.2 and then 0.5, so the 0.3 game wins. If the weights sum below the roll,
        // the first game in list order is returned.
        float cumulativeProb = 0;
        foreach (var item in gamesInfo.OrderBy(x => x.Probability))
        {
            cumulativeProb += item.Probability;
            if (cumulativeProb >= choice)
                return item.GameName;
        }

        return gamesInfo.ElementAt(0).GameName;
    }

    public string GetButtonGameId()
    {
        // Strips "Icon" to recover the game name and returns the GameID of the first entry with
        // that name.
        return gamesInfo.Find((GamesInfo x) => x.GameName == ButtonAdsGameName.Replace("Icon", string.Empty)).GameID;
    }

    public string GetFullScreenGameId()
    {
        return gamesInfo.Find((GamesInfo x) => x.GameName == FullScreenAdsGameName.Replace("FullScreen", string.Empty)).GameID;
    }

    private void ReconnectGameCenter()
    {
    }

    #endregion
}

/// <summary>
/// One game from the cross-promo list: Probability is its weight in RandomGame, and Version decides
/// in PlayFabManager whether its images are downloaded again.
/// </summary>
public class GamesInfo
{
    public GamesInfo(string gameName, string gameID, bool haveIcon, float probability, float version)
    {
        GameName = gameName;
        GameID = gameID;
        HaveIcon = haveIcon;
        Probability = probability;
        Version = version;
    }

    public string GameName { get; set; }
    public string GameID { get; set; }
    public bool HaveIcon { get; set; }
    public float Probability { get; set; }
    public float Version { get; set; }
}
