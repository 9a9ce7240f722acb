/*
 * Every property calls the GoogleTagManagerPlugin singleton on each read, so nothing is cached
 * here and renaming a property changes the key it reads. String reads go through GetString, which
 * turns a missing value into an empty string. LocalNotificationSeconds builds on that to split and
 * parse its list.
 */
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Remote config values, each read from the GTM container under its property name.
/// Lists that RemoteData classes parse are handed over as their raw strings.
/// </summary>
public static class GTMParameters
{
    /// <summary>
    /// Typed reads are passed straight through; whatever the plugin returns for a missing key
    /// reaches the caller unchanged.
    /// </summary>
    public static long AdTimeAfterGameInstalled { get { return GTM.GetLong(nameof(AdTimeAfterGameInstalled)); } }
    public static long AdTimeBetweenAds { get { return GTM.GetLong(nameof(AdTimeBetweenAds)); } }
    public static string BaseEcpmURL { get { return GetString(nameof(BaseEcpmURL)); } }
    public static string CountryURL { get { return GetString(nameof(CountryURL)); } }
    public static string CrossPromoLink { get { return GetString(nameof(CrossPromoLink)); } }
    public static float EcpmRewardedGlobalModifier { get { return GTM.GetFloat(nameof(EcpmRewardedGlobalModifier)); } }
    public static float EcpmStaticGlobalModifier { get { return GTM.GetFloat(nameof(EcpmStaticGlobalModifier)); } }
    public static bool EnableCrossPromoAds { get { return GTM.GetBool(nameof(EnableCrossPromoAds)); } }
    public static bool EnableNotifications { get { return GTM.GetBool(nameof(EnableNotifications)); } }
    public static bool IsMicroAnalyticsEnabled { get { return GTM.GetBool(nameof(IsMicroAnalyticsEnabled)); } }

    /// <summary>
    /// Delays in seconds, written "600;86400"; entries that are not whole numbers are skipped.
    /// </summary>
    public static List<int> LocalNotificationSeconds
    {
        get
        {
            List<int> seconds = new List<int>();
            // An empty remote value splits into one empty entry, which fails to parse, so the
            // result is an empty list. Example: " 600; x;86400" gives [600, 86400].
            foreach (string entry in GetString(nameof(LocalNotificationSeconds)).Split(';'))
            {
                int value;
                // Negative entries such as "-5" parse and are kept; numbers beyond the int range
                // fail TryParse and are skipped like any other bad entry.
                if (int.TryParse(entry.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                {
                    seconds.Add(value);
                }
            }
            // A new list is built on each read, so a caller may change it without affecting later
            // reads.
            return seconds;
        }
    }

    public static string MascotPrices { get { return GetString(nameof(MascotPrices)); } }
    public static string MascotsOrder { get { return GetString(nameof(MascotsOrder)); } }
    public static int MicroAnalyticsPacksLimit { get { return GTM.GetInt(nameof(MicroAnalyticsPacksLimit)); } }
    public static long MicroAnalyticsSendTimeSpan { get { return GTM.GetLong(nameof(MicroAnalyticsSendTimeSpan)); } }
    public static string MicroAnalyticsURL { get { return GetString(nameof(MicroAnalyticsURL)); } }
    public static string ProgressionDifficultyRanges { get { return GetString(nameof(ProgressionDifficultyRanges)); } }
    public static string SectionsDifficulty { get { return GetString(nameof(SectionsDifficulty)); } }
    public static string TimesToDunkUnlock { get { return GetString(nameof(TimesToDunkUnlock)); } }
    public static string TopRecordValues { get { return GetString(nameof(TopRecordValues)); } }
    public static int VideoGiftCoinsAmmount { get { return GTM.GetInt(nameof(VideoGiftCoinsAmmount)); } }
    public static float VideoGiftCooldownIfVIP { get { return GTM.GetFloat(nameof(VideoGiftCooldownIfVIP)); } }

    /// <summary>
    /// Looked up on every access, so the singleton must exist by the time any parameter is read.
    /// </summary>
    private static GoogleTagManagerPlugin GTM { get { return Singleton<GoogleTagManagerPlugin>.Instance; } }

    private static string GetString(string name)
    {
        // Null from the plugin becomes an empty string, so callers such as
        // LocalNotificationSeconds can Split without a null check.
        return GTM.GetString(name) ?? string.Empty;
    }
}
