/*
 * Shows coins, best score and last score in the main menu. Each Refresh reads coins and the record
 * from player data, redraws all three texts and then raises OnRefresh.
 */
using System;

using UnityEngine;

public class MainSceneScoreAndCoins : MonoBehaviour
{
    [SerializeField]
    private CustomFontText coinsValue;

    [SerializeField]
    private CustomFontText highScoreValue;

    [SerializeField]
    private CustomFontText lastScoreValue;

	/// <summary>
	/// Static, so the last game's score survives scene reloads; it changes only when Init receives
	/// session info and reads 0 until then.
	/// </summary>
	static int lastScore = 0;

    public Action OnRefresh = delegate { };

    public void Init(ISessionInfo sessionInfo)
    {
        if(sessionInfo != null)
        {
            lastScore = sessionInfo.SessionScore;
        }

        Refresh();
    }

    public void Refresh()
    {
        coinsValue.prop.textValue = PlayerData.Instance.GetCoinsCount().ToString();
        highScoreValue.prop.textValue = "BEST: " + PlayerData.Instance.GetRecordScore().ToString();
        lastScoreValue.prop.textValue = lastScore.ToString();

        coinsValue.Refresh();
        highScoreValue.Refresh();
        lastScoreValue.Refresh();

        if(OnRefresh != null)
        {
            OnRefresh();
        }
    }
}
