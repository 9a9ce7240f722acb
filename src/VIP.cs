using UnityEngine;

/// <summary>
/// The VIP account flag, kept in PlayerPrefs. Only a completed VIP purchase sets it.
/// </summary>
public static class VIP
{
    private const string VIP_ACCOUNT_KEY = "VIP_ACCOUNT";

    public static bool IsVIPAccount
    {
        get { return PlayerPrefs.GetInt(VIP_ACCOUNT_KEY, 0) == 1; }
    }

    public static void SetAccountAsVIP()
    {
        PlayerPrefs.SetInt(VIP_ACCOUNT_KEY, 1);
    }
}
