/*
 * Gives each setting a typed static property whose PlayerPrefs key is its own name, with getters
 * supplying a default when the key is absent. Types PlayerPrefs lacks are encoded by the private
 * helpers: bools as the ints 1 and 0, dates and time spans as invariant-culture long strings that
 * fall back to a default when the stored text does not parse. Setters only call PlayerPrefs' Set
 * methods; nothing here calls Save.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Typed settings and counters kept in PlayerPrefs, each under its own property name.
/// Dates are stored as DateTime.ToBinary and time spans as ticks, both as invariant strings.
/// </summary>
public static class PlayerPrefsAdapter
{
    /// <summary>
    /// Renaming any property changes its key, so a value stored under the old name is no longer
    /// read.
    /// </summary>
    public static string CurrentSectionsSet
    {
        get { return PlayerPrefs.GetString(nameof(CurrentSectionsSet), string.Empty); }
        set { PlayerPrefs.SetString(nameof(CurrentSectionsSet), value); }
    }

    public static int DunksCountForCharactersUnlocking
    {
        get { return PlayerPrefs.GetInt(nameof(DunksCountForCharactersUnlocking), 0); }
        set { PlayerPrefs.SetInt(nameof(DunksCountForCharactersUnlocking), value); }
    }

    public static string EcpmCountryCode
    {
        get { return PlayerPrefs.GetString(nameof(EcpmCountryCode), string.Empty); }
        set { PlayerPrefs.SetString(nameof(EcpmCountryCode), value); }
    }

    /// <summary>
    /// DateTime.MinValue stands for never set, as in the other date properties.
    /// </summary>
    public static DateTime EcpmDownloadedDate
    {
        get { return GetDate(nameof(EcpmDownloadedDate), DateTime.MinValue); }
        set { SetDate(nameof(EcpmDownloadedDate), value); }
    }

    public static float EcpmStatic
    {
        get { return PlayerPrefs.GetFloat(nameof(EcpmStatic), 0f); }
        set { PlayerPrefs.SetFloat(nameof(EcpmStatic), value); }
    }

    public static float EcpmRewarded
    {
        get { return PlayerPrefs.GetFloat(nameof(EcpmRewarded), 0f); }
        set { PlayerPrefs.SetFloat(nameof(EcpmRewarded), value); }
    }

    /// <summary>
    /// The string is stored as given; this class neither encodes nor decodes it.
    /// </summary>
    public static string GameDataEncoded
    {
        get { return PlayerPrefs.GetString(nameof(GameDataEncoded), string.Empty); }
        set { PlayerPrefs.SetString(nameof(GameDataEncoded), value); }
    }

    public static bool HasReportedMinScore
    {
        get { return GetBool(nameof(HasReportedMinScore), false); }
        set { SetBool(nameof(HasReportedMinScore), value); }
    }

    /// <summary>
    /// The first value set is kept; later sets (one each app start) change nothing.
    /// </summary>
    public static DateTime InstallTime
    {
        // Before the first set this returns the current time, so two reads can differ until a
        // value is stored.
        get { return GetDate(nameof(InstallTime), DateTime.Now); }
        set
        {
            // Once any value is stored, HasKey is true and later sets are ignored.
            if (!PlayerPrefs.HasKey(nameof(InstallTime)))
            {
                SetDate(nameof(InstallTime), value);
            }
        }
    }

    public static bool IsVideoGiftTimeInMainMenu
    {
        get { return GetBool(nameof(IsVideoGiftTimeInMainMenu), false); }
        set { SetBool(nameof(IsVideoGiftTimeInMainMenu), value); }
    }

    public static DateTime LastContinueCollectedTime
    {
        get { return GetDate(nameof(LastContinueCollectedTime), DateTime.MinValue); }
        set { SetDate(nameof(LastContinueCollectedTime), value); }
    }

    public static DateTime LastTrickUnlockTime
    {
        get { return GetDate(nameof(LastTrickUnlockTime), DateTime.MinValue); }
        set { SetDate(nameof(LastTrickUnlockTime), value); }
    }

    public static int LeaderboardVisitedTimes
    {
        get { return PlayerPrefs.GetInt(nameof(LeaderboardVisitedTimes), 0); }
        set { PlayerPrefs.SetInt(nameof(LeaderboardVisitedTimes), value); }
    }

    public static int MaxRetentionDay
    {
        get { return PlayerPrefs.GetInt(nameof(MaxRetentionDay), 0); }
        set { PlayerPrefs.SetInt(nameof(MaxRetentionDay), value); }
    }

    public static DateTime NotificationDate
    {
        get { return GetDate(nameof(NotificationDate), DateTime.MinValue); }
        set { SetDate(nameof(NotificationDate), value); }
    }

    /// <summary>
    /// Null until a dunk text has been saved.
    /// </summary>
    public static string NotificationDunk
    {
        // HasKey tells a never-saved key (null) apart from a saved empty string.
        get { return PlayerPrefs.HasKey(nameof(NotificationDunk)) ? PlayerPrefs.GetString(nameof(NotificationDunk)) : null; }
        set { PlayerPrefs.SetString(nameof(NotificationDunk), value); }
    }

    public static bool NotificationSecondRun
    {
        get { return GetBool(nameof(NotificationSecondRun), false); }
        set { SetBool(nameof(NotificationSecondRun), value); }
    }

    /// <summary>
    /// Sound effects on (default) or off; a change is announced through SoundPlayer.OnSFXChanged.
    /// </summary>
    public static bool SFX
    {
        get { return GetBool(nameof(SFX), true); }
        set
        {
            // The value is stored before OnSFXChanged runs, so a handler reading SFX sees the new
            // value.
            SetBool(nameof(SFX), value);
            SoundPlayer.OnSFXChanged();
        }
    }

    /// <summary>
    /// Lion until another mascot is selected (Lion is the one unlocked from the start).
    /// </summary>
    public static CharacterType SelectedCharacter
    {
        // The int is cast back directly; renumbering or reordering CharacterType members changes
        // which mascot a saved number means.
        get { return (CharacterType)PlayerPrefs.GetInt(nameof(SelectedCharacter), (int)CharacterType.Lion); }
        set { PlayerPrefs.SetInt(nameof(SelectedCharacter), (int)value); }
    }

    public static int SessionTime
    {
        get { return PlayerPrefs.GetInt(nameof(SessionTime), 0); }
        set { PlayerPrefs.SetInt(nameof(SessionTime), value); }
    }

    public static int StoreVisitedTimes
    {
        get { return PlayerPrefs.GetInt(nameof(StoreVisitedTimes), 0); }
        set { PlayerPrefs.SetInt(nameof(StoreVisitedTimes), value); }
    }

    public static int TotalAppRunTimes
    {
        get { return PlayerPrefs.GetInt(nameof(TotalAppRunTimes), 0); }
        set { PlayerPrefs.SetInt(nameof(TotalAppRunTimes), value); }
    }

    /// <summary>
    /// Held as ticks in a string, since PlayerPrefs has no long type; zero when absent or
    /// unparsable.
    /// </summary>
    public static TimeSpan TotalGameplayTime
    {
        get { return GetTimeSpan(nameof(TotalGameplayTime)); }
        set { SetTimeSpan(nameof(TotalGameplayTime), value); }
    }

    public static int TotalRunStartTimes
    {
        get { return PlayerPrefs.GetInt(nameof(TotalRunStartTimes), 0); }
        set { PlayerPrefs.SetInt(nameof(TotalRunStartTimes), value); }
    }

    public static TimeSpan TotalTimeInApp
    {
        get { return GetTimeSpan(nameof(TotalTimeInApp)); }
        set { SetTimeSpan(nameof(TotalTimeInApp), value); }
    }

    public static bool TrampolinesTutorialComplete
    {
        get { return GetBool(nameof(TrampolinesTutorialComplete), false); }
        set { SetBool(nameof(TrampolinesTutorialComplete), value); }
    }

    public static DateTime VideoGiftCollectedTime
    {
        get { return GetDate(nameof(VideoGiftCollectedTime), DateTime.MinValue); }
        set { SetDate(nameof(VideoGiftCollectedTime), value); }
    }

    public static int VideoGiftCollectedTimes
    {
        get { return PlayerPrefs.GetInt(nameof(VideoGiftCollectedTimes), 0); }
        set { PlayerPrefs.SetInt(nameof(VideoGiftCollectedTimes), value); }
    }

    public static bool WasRateMeClicked
    {
        get { return GetBool(nameof(WasRateMeClicked), false); }
        set { SetBool(nameof(WasRateMeClicked), value); }
    }

    private static bool GetBool(string key, bool defaultValue)
    {
        // Any stored int other than 1 reads as false, e.g. 2 gives false.
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    private static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    private static DateTime GetDate(string key, DateTime defaultValue)
    {
        long binary;
        // A missing key yields the empty string, which fails TryParse and returns defaultValue.
        if (long.TryParse(PlayerPrefs.GetString(key, string.Empty), NumberStyles.Integer, CultureInfo.InvariantCulture, out binary))
        {
            // ToBinary and FromBinary keep the DateTime's Kind, so a local time is read back as
            // local time.
            return DateTime.FromBinary(binary);
        }
        return defaultValue;
    }

    private static void SetDate(string key, DateTime value)
    {
        // Invariant culture keeps the digits free of locale formatting so GetDate can parse them
        // on any device.
        PlayerPrefs.SetString(key, value.ToBinary().ToString(CultureInfo.InvariantCulture));
    }

    private static TimeSpan GetTimeSpan(string key)
    {
        long ticks;
        // As in GetDate, absent or unparsable text falls back, here to TimeSpan.Zero.
        if (long.TryParse(PlayerPrefs.GetString(key, string.Empty), NumberStyles.Integer, CultureInfo.InvariantCulture, out ticks))
        {
            return TimeSpan.FromTicks(ticks);
        }
        return TimeSpan.Zero;
    }

    private static void SetTimeSpan(string key, TimeSpan value)
    {
        // Example: 90 seconds is stored as "900000000", one tick being 100 nanoseconds.
        PlayerPrefs.SetString(key, value.Ticks.ToString(CultureInfo.InvariantCulture));
    }
}
