/*
 * Decides once per run whether the player may continue. The continue is consumed at the moment
 * IsContinueAvailable returns true, and Restart makes it available again.
 */
using UnityEngine;
using JalvoVio;
using System;

public class ContinueManager : MonoBehaviour
{
    [SerializeField] private bool alwaysContinue;
    [SerializeField] private float cooldownIfVIP = 5f;

    private bool wasContinueUsed;

    public void Init()
    {

    }

    public void Restart()
    {
        wasContinueUsed = false;
    }

    public bool IsContinueAvailable()
    {
        AdAdapter adManager = AdAdapter.GetInstance();

        // Outside the tutorial and with no continue used yet, non-VIP players need a ready reward
        // ad, while VIP players need the cooldown to have passed. alwaysContinue overrides every
        // other check.
        if (!wasContinueUsed && !Tutorial.IsTutorial &&
            ((!VIP.IsVIPAccount && adManager.IsRewardAdReady()) || (VIP.IsVIPAccount && IsAfterCooldown())) ||
            alwaysContinue)
        {
            wasContinueUsed = true;
            return true;
        }

        return false;
    }

    private bool IsAfterCooldown()
    {
        // Compares whole minutes since the last collected continue in UTC against cooldownIfVIP,
        // which defaults to 5.
        return (DateTime.UtcNow - PlayerPrefsAdapter.LastContinueCollectedTime).TotalMinutes >= cooldownIfVIP;
    }
}
