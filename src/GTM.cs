/*
 * AESKeyProvider exposes a serialized byte array through a static property set in Awake.
 * RemoteECPM fetches a country code when the stored eCPM data is over 12 hours old. Only after
 * that succeeds does it request the interstitial and rewarded eCPM JSON for that country. It
 * decodes each field and stores the results in PlayerPrefsAdapter. Each time an ad starts, it
 * turns the stored per-thousand eCPM into a per-ad income, rounds it to whole cents at random, and
 * logs it.
 */
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using static SelbeDor.Transaction;
using CrossPromoSimpleJSON;
using HttpRequest = HttpRequestPlayFab;
using UnityEngine;
using Random = UnityEngine.Random;

public class AESKeyProvider : MonoBehaviour
{
    [SerializeField] private byte[] AESKey;
    private static AESKeyProvider instance;
    /// <summary>
    /// Reads from whichever instance ran Awake last; before any Awake has run, instance is null and
    /// reading Key throws.
    /// </summary>
    public static byte[] Key => instance.AESKey;
    void Awake() => instance = this;
}
public class RemoteECPM : MonoBehaviour
{
    private enum AdType
    {
        Interstitial,
        RewardedVideo
    }

    /// <summary>
    /// Delay before a failed country request is sent again.
    /// </summary>
    private const float REREQUEST_AFTER_SEC = 60f;
    private const int REREQUEST_TRIES = 3;
    /// <summary>
    /// 86400 seconds; Start refetches once half of this, 43200 seconds, has passed.
    /// </summary>
    private const float ONE_DAY = 60 * 60 * 24;

    /// <summary>
    /// Path segment placed right after the base URL in every eCPM link.
    /// </summary>
    [SerializeField] private string gameFolder;
    /// <summary>
    /// Each passphrase is appended to the salt in the response to form the decoding key.
    /// </summary>
    [SerializeField] private string countrySecretPass;
    [SerializeField] private string ecpmSecretPass;

    private UTF8Encoding encoder;
    
    /// <summary>
    /// One request component per kind, so each completion handler reads the matching request's
    /// result.
    /// </summary>
    private HttpRequest staticRequest, videoRequest, countryRequest;
    /// <summary>
    /// Never reset, so at most three retries follow a failed first request: the counter passes at
    /// 0, 1 and 2, and stops at 3.
    /// </summary>
    private int rerequestCounter;

    private void Awake()
    {
        encoder = new UTF8Encoding();
        countryRequest = gameObject.AddComponent<HttpRequest>();
        staticRequest = gameObject.AddComponent<HttpRequest>();
        videoRequest = gameObject.AddComponent<HttpRequest>();

        // Handlers are attached in Awake so they are in place before Start sends the first
        // request.
        countryRequest.OnRequestFinished += OnCountryRequestFinished;
        staticRequest.OnRequestFinished += OnEcpmStaticRequestFinished;
        videoRequest.OnRequestFinished += OnEcpmRewardedRequestFinished;
    }

    private void Start()
    {
        SubscribeReporters();

        var sinceDownload = DateTime.UtcNow - PlayerPrefsAdapter.EcpmDownloadedDate;
        // E.g. a last download 13 hours ago is 46800 s, which is more than 43200, so a new
        // download starts.
        if (sinceDownload.TotalSeconds > ONE_DAY / 2) //12h
        {
            Debug.Log("ECPM: Start to download ECPM ; seconds from last downloading :  " + sinceDownload.TotalSeconds);
            countryRequest.SendRequest(GTMParameters.CountryURL);        
        }
    }

    private void SubscribeReporters()
    {
        JalvoVio.AdAdapter.OnIntersistialStarted += () =>
        {
            // The global modifier is applied here, at report time, not when the eCPM is stored.
            // E.g. a stored eCPM of 2.5 with a modifier of 1 gives 0.0025 per impression.
            var ecpm = PlayerPrefsAdapter.EcpmStatic / 1000f * GTMParameters.EcpmStaticGlobalModifier;
            var uniformRandom = Random.value;
            var incomeToReport = CalculateIncomeToReport(ecpm, uniformRandom);

            Ecpm.Interstitial.LogAdsTransaction(ecpm, incomeToReport, PlayerPrefsAdapter.EcpmCountryCode);
            Metric.EstimatedRevenueSum.LogTransaction(incomeToReport);
        };

        JalvoVio.AdAdapter.OnRewardedVideoStarted += () =>
        {
            var ecpm = PlayerPrefsAdapter.EcpmRewarded / 1000f * GTMParameters.EcpmRewardedGlobalModifier;
            var uniformRandom = Random.value;
            var incomeToReport = CalculateIncomeToReport(ecpm, uniformRandom);

            Ecpm.RewardedVideo.LogAdsTransaction(ecpm, incomeToReport, PlayerPrefsAdapter.EcpmCountryCode);
            Metric.EstimatedRevenueSum.LogTransaction(incomeToReport);
        };
    }



    private void OnCountryRequestFinished()
    {
        var error = countryRequest.p_errorMessage;
        var success = countryRequest.p_error == HttpRequest.RequestError.NONE;
        if (success)
        {
            // If decoding fails, ExtractAndDecodeField returns an empty string, and that empty
            // code is both stored and used in the links.
            var countryCode = ExtractAndDecodeField(countryRequest.p_fileData, countrySecretPass, "country");
            PlayerPrefsAdapter.EcpmCountryCode = countryCode;

            // Both eCPM requests are sent together and finish independently.
            staticRequest.SendRequest(GetLink(AdType.Interstitial, countryCode));
            videoRequest.SendRequest(GetLink(AdType.RewardedVideo, countryCode));
        }
        else
        {
            Debug.LogWarning("ECPM: Cannot download json with Country info: withError:: " + error);
            // The post-increment compares the old value, so counters 0, 1 and 2 start a retry.
            if (rerequestCounter++ < REREQUEST_TRIES) 
                StartCoroutine(WaitAndRerequestCountry());        
        }
    }


    IEnumerator WaitAndRerequestCountry()
    {
        yield return CommonMethods.WaitForUnscaledSeconds(REREQUEST_AFTER_SEC);
        countryRequest.SendRequest(GTMParameters.CountryURL);
    }


    private void OnEcpmStaticRequestFinished()
    {
        var error = staticRequest.p_errorMessage;
        var success = staticRequest.p_error == HttpRequest.RequestError.NONE;
        if (success)
        {
            // Success of either eCPM request resets the date, which restarts the 12-hour wait even
            // if the other request failed.
            PlayerPrefsAdapter.EcpmDownloadedDate = DateTime.UtcNow;
            PlayerPrefsAdapter.EcpmStatic = ExtractEcpm(staticRequest.p_fileData, GTMParameters.EcpmStaticGlobalModifier);
        }
        else
        {
            Debug.LogWarning("ECPM: Cannot download json with Static ECPM info: withError:: " + error);
        }
    }

    private void OnEcpmRewardedRequestFinished()
    {
        var error = videoRequest.p_errorMessage;
        var success = videoRequest.p_error == HttpRequest.RequestError.NONE;
        if (success)
        {
            PlayerPrefsAdapter.EcpmDownloadedDate = DateTime.UtcNow;

            PlayerPrefsAdapter.EcpmRewarded = ExtractEcpm(videoRequest.p_fileData,
                GTMParameters.EcpmRewardedGlobalModifier);
        }
        else
        {
            Debug.LogWarning("ECPM: Cannot download json with Rewarded ECPM info: withError:: " + error);
        }
    }

    /// <summary>
    /// Rounds down to whole cents and adds one cent with a probability equal to the leftover
    /// fraction of a cent, so the average report equals the estimate. E.g. 0.0025: modulo 0.0025,
    /// base 0, threshold 0.25, so 0.01 is reported when randomValue &lt; 0.25 and 0 otherwise.
    /// </summary>
    public static float CalculateIncomeToReport(float estimatedIncome, float randomValue)
    {
        var modulo = estimatedIncome % (float) 0.01;
        var incomeAsBeforeDotPenniesRoundedDown = estimatedIncome - modulo;
        var incomeToReport = incomeAsBeforeDotPenniesRoundedDown + (randomValue < modulo / 0.01f ? 0.01f : 0f);

        return incomeToReport;
    }

    /// <summary>
    /// Returns the value as stored, without the modifier, or 0 when the decoded text does not parse
    /// as a float.
    /// </summary>
    private float ExtractEcpm(byte[] httpBytes, float modifierVal)
    {
        float result;
        var stringEcpm = ExtractAndDecodeField(httpBytes, ecpmSecretPass, "ecpm");

        if (float.TryParse(stringEcpm, out result))
        {
            Debug.Log("ECPM: Ecpm decoded : " + result + " : will multiply by " + modifierVal);
            return result;
        }
        else
        {
            Debug.LogWarning("ECPM: Cannot decode json with ecpm " + Encoding.UTF8.GetString(httpBytes) + "result " +
                             result);
            return 0f;
        }
    }

    /// <summary>
    /// The response JSON holds "pepper", "salt" and the requested field. The field is decoded with
    /// salt + secretPass, then every occurrence of pepper is removed. Any exception along the way
    /// is logged and turned into an empty string.
    /// </summary>
    private string ExtractAndDecodeField(byte[] httpBytes, string secretPass, string fieldKey)
    {
        try
        {
            var json   = Encoding.UTF8.GetString(httpBytes);
            var N      = JSON.Parse(json);

            var pepper = N["pepper"].Value;
            var salt   = N["salt"].Value;
            var field  = N[fieldKey].Value; 
            var decoded = VigenereCipher.Decode(FromBase64(field), salt + secretPass);
            var result = decoded.Replace(pepper, string.Empty);
            return result;
        }
        catch (Exception ex)
        {
            Debug.LogWarning("ECPM: Cannot decode json with ecpm " + ex.Message);
            return string.Empty;
        }
    }

    /// <summary>
    /// Joins, in order: the base URL, gameFolder, "android" or "ios", the AdType name, and the
    /// country code + ".json".
    /// </summary>
    private string GetLink(AdType adType, string countryCode)
    {
        var baseUrl = GTMParameters.BaseEcpmURL;

        string link = CommonMethods.CombineUrl(baseUrl, gameFolder);
        link = CommonMethods.CombineUrl(link, PlatformRecognition.IsAndroidDevice ? "android" : "ios");
        link = CommonMethods.CombineUrl(link, adType.ToString());
        link = CommonMethods.CombineUrl(link, countryCode + ".json");
        return link;

    }

    /// <summary>
    /// Only maps the URL-safe alphabet back ('_' to '/', '-' to '+'). For base64 text the UTF-8
    /// round trip returns the same string; the actual base64 decoding happens in
    /// VigenereCipher.Decode.
    /// </summary>
    private string FromBase64(string encodedUTF8Uri)
    {
        byte[] valueBytes = encoder.GetBytes(encodedUTF8Uri.Replace('_', '/').Replace('-', '+'));
        return encoder.GetString(valueBytes);
    }
}
