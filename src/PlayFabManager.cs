/*
 * Downloads the cross-promo list and its images in the background and caches them for
 * CustomAdsManager. After a 3.5 second delay it fetches FolderUrl plus Key and stores the raw text
 * under NEW_CROSSPROMO_GAMES_INFO_JSON_STRING. It then queues images for entries whose Version
 * changed from the cached list. Update downloads that queue one file at a time: canDownloadContent
 * is cleared when a request is sent and set again by SaveImageOnDisc, so fileRequest carries one
 * request at once. The new list replaces the cached one before its images arrive, and
 * CustomAdsManager's file check covers that gap.
 */
using CrossPromoSimpleJSON;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using System.Linq;

public class PlayFabManager : Singleton<PlayFabManager>
{
    public static Action OnPlayFabLoggedIn = delegate { };

    private string platformID;

    private string contentVersionKey = "Version";

    private List<string> requestKeys = new List<string>();
    private List<GamesInfo> gamesInfo = new List<GamesInfo>();
    private List<string> imagesFileNameToDownload = new List<string>();

    private bool isImageDownloaded;

    private int howManyLoad;
    private int imageQuantity;

    [SerializeField] string Key;

    private HttpRequestPlayFab fileRequest;

    private bool canDownloadContent;

    private bool wasDownloadStarted;

    private const string GAME_NAME = "MD";
    private const bool LOCAL_IP = false;

    #region Properties
    private string FolderUrl
    {
        get
        {
            // Example: GTMParameters.CrossPromoLink followed by MD, Android and a slash; images
            // come from the images/ folder beneath it.
            return GTMParameters.CrossPromoLink + GAME_NAME + platformID + "/";
        }
    }
    private string ImagesUrl
    {
        get
        {
            return FolderUrl + "images/";
        }
    }
    public string notificationJSONString
    {
        get
        {
            return PlayerPrefs.GetString("LocalNotificationConfigJSON", string.Empty);
        }
    }
    #endregion

    #region Methods
    void Awake()
    {
        base.Awake();

        canDownloadContent = false;
    }

    void Start()
    {
        // Invoke finds the method by name, so renaming LoadContent stops the delayed start.
        Invoke("LoadContent", 3.5f);
    }

    private void LoadContent()
    {
        // fileRequest must exist before StartDownload, since every request goes through it.
        fileRequest = gameObject.AddComponent<HttpRequestPlayFab>();
        howManyLoad = 0;
        StartDownload();
    }

    void Update()
    {
        // The queue head is sent and stays in the list until SaveImageOnDisc removes it, which
        // pairs each response with its file name.
        if (canDownloadContent && imagesFileNameToDownload.Count > 0)
        {
            canDownloadContent = false;
            Debug.Log("url " + ImagesUrl + imagesFileNameToDownload[0]);
            GetFile(ImagesUrl + imagesFileNameToDownload[0]);
        }
    }

    public void StartDownload()
    {
        platformID = "Android";

        GetTitleFiles();
    }

    public void GetFile(string URL)
    {
        fileRequest.SendRequest(URL, 60f, null);
        fileRequest.OnRequestFinished = SaveImageOnDisc;
    }

    private void OnGetTitleFinished()
    {
        string newJSONString = PlayerPrefs.GetString("NEW_CROSSPROMO_GAMES_INFO_JSON_STRING", string.Empty);

        if (!string.IsNullOrEmpty(newJSONString))
        {
            try
            {
                JSONArray array = (JSONArray)JSON.Parse(newJSONString);

                // Entries are matched to the old cached list by index, not by name. A game needs
                // new images when no list was cached, the old list has nothing at that position,
                // or the Versions differ. Example: old Versions [1, 2] and new [1, 3] queue only
                // the second game's images.
                for (int i = 0; i < array.Count; i++)
                {
                    if (array.AsArray[i]["GameName"] != null && array.AsArray[i]["GameID"] != null && array.AsArray[i]["Probability"] != null && array.AsArray[i]["Version"] != null)
                        gamesInfo.Add(new GamesInfo(array.AsArray[i]["GameName"].Value, array.AsArray[i]["GameID"].Value, array.AsArray[i]["HaveIcon"] != null ? array.AsArray[i]["HaveIcon"].AsBool : false, array.AsArray[i]["Probability"].AsFloat, array.AsArray[i]["Version"].AsFloat));
                    else
                        Debug.LogError("CrossPromo: JSON Error : " + (array.AsArray[i]["GameName"] != null) + ":" + (array.AsArray[i]["GameID"] != null) + ":" + (array.AsArray[i]["Probability"] != null) + ":" + (array.AsArray[i]["Version"] != null));

                    JSONArray oldArray = (JSONArray)JSON.Parse(PlayerPrefs.GetString("CROSSPROMO_GAMES_INFO_JSON_STRING", "[]"));

                    if (string.IsNullOrEmpty(PlayerPrefs.GetString("CROSSPROMO_GAMES_INFO_JSON_STRING")) || oldArray.AsArray[i] == null || !Mathf.Approximately(array.AsArray[i]["Version"].AsFloat, oldArray.AsArray[i]["Version"].AsFloat))
                    {
                        imagesFileNameToDownload.Add("FullScreen" + array.AsArray[i]["GameName"].Value + ".jpg");

                        if (array.AsArray[i]["HaveIcon"] != null && array.AsArray[i]["HaveIcon"].AsBool)
                        {
                            imagesFileNameToDownload.Add("Icon" + array.AsArray[i]["GameName"].Value + ".jpg");
                        }
                    }
                }

                PlayerPrefs.SetString("CROSSPROMO_GAMES_INFO_JSON_STRING", newJSONString);
            }
            catch (System.Exception ex)
            {
                Debug.LogError("CrossPromo: on json parsing " + ex.Message + " ::: " + ex.StackTrace);
                PlayerPrefs.SetString("NEW_CROSSPROMO_GAMES_INFO_JSON_STRING", string.Empty);
                PlayerPrefs.SetString("CROSSPROMO_GAMES_INFO_JSON_STRING", string.Empty);
            }

            // The gate opens even after a failure, so images queued before the exception are still
            // fetched.
            canDownloadContent = true;
        }
        else
        {
            Debug.LogError("CrossPromo: empty or null json" + string.IsNullOrEmpty(newJSONString));
        }
    }

    private void SaveImageOnDisc()
    {
        string message = fileRequest.p_errorMessage;
        bool success = fileRequest.p_error == HttpRequestPlayFab.RequestError.NONE;
        HttpRequestPlayFab.RequestError error = fileRequest.p_error;
        string localFileName = imagesFileNameToDownload[0];
        imagesFileNameToDownload.RemoveAt(0);

        try
        {
            if (success)
            {
                string filePath = Application.persistentDataPath + "/" + localFileName;

                // The file name comes from server data, so the resolved path must stay inside
                // persistentDataPath; otherwise the file is skipped as a failure.
                if (IsInsideFolder(Application.persistentDataPath, filePath))
                {
                    File.WriteAllBytes(filePath, fileRequest.p_fileData);
                    Debug.Log("CrossPromo saving file : " + localFileName);
                    howManyLoad++;
                }
                else
                {
                    success = false;
                }
            }
        }
        catch (System.Exception ex)
        {
            success = false;
            Debug.LogWarning(ex.Message);
        }

        if (!success)
        {
            error = HttpRequestPlayFab.RequestError.OTHER;
            Debug.LogWarning(message + " : " + localFileName);
        }

        // A failed image is not retried in this session; the gate reopens for the next file.
        canDownloadContent = true;
    }

    private static bool IsInsideFolder(string folder, string path)
    {
        // The trailing separator stops a sibling folder that shares the prefix: with root
        // /data/files, /data/files2/x.jpg fails while /data/files/x.jpg passes.
        string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        return Path.GetFullPath(path).StartsWith(root, StringComparison.Ordinal);
    }

    private void GetTitleFiles()
    {
        requestKeys = new List<string>();
        requestKeys.Add(Key);

        fileRequest.OnRequestFinished = OnGetTitleDataSuccess;
        Debug.Log("bbb " + FolderUrl + requestKeys[0]);

        fileRequest.SendRequest(FolderUrl + requestKeys[0], 60f, null);
    }

    /// <summary>
    /// Handles the response for requestKeys[0] and sends the next key if any remain; after the last
    /// one it parses the stored list. Only a successful response for Key replaces the stored text,
    /// so a failed fetch leaves the previous NEW_ list to be parsed.
    /// </summary>
    private void OnGetTitleDataSuccess()
    {
        string requestKey = requestKeys[0];
        bool success = fileRequest.p_error == HttpRequestPlayFab.RequestError.NONE;
        requestKeys.RemoveAt(0);
        Debug.Log("Title " + requestKey);
        if (success)
        {
            if (requestKey.Equals(Key))
            {
                var text = System.Text.Encoding.UTF8.GetString(fileRequest.p_fileData);
                PlayerPrefs.SetString("NEW_CROSSPROMO_GAMES_INFO_JSON_STRING", text);
            }
            else
            {
                Debug.LogError("CrossPromo: Title Data wrong; key: " + requestKey + " left: " + string.Join(",", requestKeys.ToArray()));
            }
        }
        else
        {
            Debug.LogWarning(fileRequest.p_errorMessage);
        }

        if (requestKeys.Count > 0)
        {
            fileRequest.OnRequestFinished = OnGetTitleDataSuccess;
            fileRequest.SendRequest(FolderUrl + requestKeys[0], 60f, null);
        }
        else
        {
            OnGetTitleFinished();
        }
    }

    #endregion
}
