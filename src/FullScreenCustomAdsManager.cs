/*
 * Shows the selected game's full-screen image and turns taps into a store visit or a close.
 * LoadFullScreenAds rechecks CustomAdsManager.CanShowAds; SetImage then loads the cached JPEG,
 * crops its width to the screen shape, activates the content, sets IsCustomAdShowing and logs a
 * view. A close, a store visit, a failed check or a failed image load ends by asking
 * PlayFabSceneManager to load the game scene in the next frame.
 */
using CrossPromoSimpleJSON;
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class FullScreenCustomAdsManager : MonoBehaviour
{
    [SerializeField] private CustomAdsManager customAdsManager;
    [SerializeField] private Image adsImage;
    [SerializeField] private GameObject Content;
    [SerializeField] private PlayFabSceneManager playFabSceneManager;
    [SerializeField] private Transform backButton;

    bool isImmageLoaded;
    private bool canOpenAds;
    private int numberOfUpdate;

    #region Methods

    void Start()
    {
    }

    void Awake()
    {
        numberOfUpdate = 0;
        canOpenAds = false;
    }

    void Update()
    {
        // Taps are ignored at first: numberOfUpdate reaches 3 on the fourth Update, which is when
        // canOpenAds turns true.
        if (numberOfUpdate > 2)
            canOpenAds = true;
        numberOfUpdate++;
    }

    public void LoadFullScreenAds()
    {
        customAdsManager = FindObjectOfType<CustomAdsManager>();
        if (customAdsManager.CanShowAds())
            SetImage();
        else
        {
            playFabSceneManager.LoadGameSceneInNextFrame();
        }
    }

    private void SetImage()
    {
        try
        {

            string filePath = Application.persistentDataPath + "/" + customAdsManager.FullScreenAdsGameName + ".jpg";

            // LoadImage replaces the 4x4 size with the JPEG's own dimensions.
            Texture2D image = new Texture2D(4, 4, TextureFormat.RGB24, false);
            image.LoadImage(File.ReadAllBytes(filePath));
            // Keeps between 74.6% and 100% of the width: a RatioFactor of 0 on a 9:16 portrait
            // screen keeps 0.746 of it, a factor of 1 on a 3:4 screen keeps all of it, and
            // Mathf.Lerp clamps factors outside that range.
            float width = image.width * Mathf.Lerp(0.746f, 1, CommonMethods.GetRatioFactor(false));
            float height = image.height;

            // Where CommonMethods.Is2_1Ratio holds, height is capped at 1.777777 times the cropped
            // width and the image is scaled vertically. The back button gets the inverse scale so
            // it keeps its shape.
            if (CommonMethods.Is2_1Ratio())
            {
                Rect rt = adsImage.GetComponent<RectTransform>().rect;
                height = Mathf.Min(height, width * 1.777777f);
                float prevHeight = rt.height;
                rt.height = Mathf.Min(rt.height, rt.width * 1.777777f);
                adsImage.transform.localScale = adsImage.transform.localScale.ChangeY(rt.height / prevHeight);
                float backButtonScaleY = backButton.localScale.y / adsImage.transform.localScale.y;
                backButton.localScale = backButton.localScale.ChangeY(backButtonScaleY);

            }

            float startX = (image.width - width) / 2;
            float startY = (image.height - height) / 2;
            // The crop is centred horizontally by startX and starts at row 0 of the texture.
            Rect rect = new Rect(startX, 0, width, height);
            Sprite sprite = Sprite.Create(image, rect, new Vector2(0, 0));
            
            adsImage.sprite = sprite;
            Content.SetActive(true);

            // Requires a CanvasGroup on this object; without one the call throws into the catch
            // below.
            this.gameObject.GetComponent<CanvasGroup>().alpha = 1;

            CustomAdsManager.IsCustomAdShowing = true;

            Debug.Log(CommonMethods.GetRatioFactor(false) + " : " + Screen.width + " : " + Screen.height + " : " + width + " : " + height + " : " + startX + " : " + startY);
            SelbeDor.MicroAnalytics.MicroAnalytics.LogEvent("CrossPlatformAds", "FullScreenAdsShow", customAdsManager.FullScreenAdsGameName + "-Show", 1f);
            GoogleAnalyticsV4.instance.LogEvent("CrossPlatformAds", "FullScreenAdsShow", customAdsManager.FullScreenAdsGameName + "-Show", 1);
            isImmageLoaded = true;

        }
        catch (Exception ex)
        {
            // Any failure, such as a missing file or bad image data, hides this object, leaves
            // isImmageLoaded false, so StartGameOrStore ignores taps, and goes on to the game scene.
            isImmageLoaded = false;
            gameObject.SetActive(false);
            Debug.Log("CrossPromo: not able " + ex.Message);
            playFabSceneManager.LoadGameSceneInNextFrame();
        }
    }

    /// <summary>
    /// Maps the short-to-long screen side ratio onto 0..1 between 0.5625 and 0.75, without
    /// clamping. Example: 1080x1920 gives 0.5625 and factor 0; 1200x1920 gives 0.625 and factor
    /// 0.333; 1536x2048 gives 0.75 and factor 1.
    /// </summary>
    public float RatioFactor()
    {
        float ratio = 0;

        float minRatio = 0.5625f;
        float maxRatio = 0.75f;

        if (IsPortrait())
            ratio = (float)Screen.width / Screen.height;
        else
            ratio = (float)Screen.height / Screen.width;

        float ratioRange = maxRatio - minRatio;
        float currentRatio = ratio - minRatio;

        return currentRatio / ratioRange;
    }

    private bool IsPortrait()
    {
        return Screen.height > Screen.width;
    }

    public void StartGameOrStore()
    {
        // Opens the store only once the image has loaded and the frame delay has passed. It then
        // closes the ad the same way the close button does.
        if (isImmageLoaded && canOpenAds)
        {
            SelbeDor.MicroAnalytics.MicroAnalytics.LogEvent("CrossPlatformAds", "FullScreenAdsClicked", customAdsManager.FullScreenAdsGameName + "-OpenStore", 1f);
            GoogleAnalyticsV4.instance.LogEvent("CrossPlatformAds", "FullScreenAdsClicked", customAdsManager.FullScreenAdsGameName + "-OpenStore", 1);
            Application.OpenURL("market://details?id=" + customAdsManager.GetFullScreenGameId());
            OnCloseAdsClick();
        }
    }

    public void OnCloseAdsClick()
    {
        SelbeDor.MicroAnalytics.MicroAnalytics.LogEvent("CrossPlatformAds", "FullScreenAdsClosed", customAdsManager.FullScreenAdsGameName + "-Closed", 1f);
        GoogleAnalyticsV4.instance.LogEvent("CrossPlatformAds", "FullScreenAdsClosed", customAdsManager.FullScreenAdsGameName + "-Closed", 1);
        gameObject.SetActive(false);
        CustomAdsManager.IsCustomAdShowing = false;
        playFabSceneManager.LoadGameSceneInNextFrame();
    }
    
    #endregion
}
