/*
 * Shows the running score and coins by subscribing Refresh to the static
 * SessionInfo.OnSessionDataChanged event in Init and unsubscribing in OnDestroy. Show and Hide
 * only toggle the GameObject, so the texts keep updating while hidden.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-run overlay: the session score and the coins collected this session.
/// </summary>
public class HUD : MonoBehaviour
{
    [SerializeField]
    private Text scoreText;

    [SerializeField]
    private Text coinsText;

    public void Init()
    {
        // Each call adds another subscription, so Init is meant to run once.
        SessionInfo.OnSessionDataChanged += Refresh;
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void Refresh(ISessionInfo sessionInfo)
    {
        scoreText.text = sessionInfo.SessionScore.ToString();
        coinsText.text = sessionInfo.SessionCoins.ToString();
    }

    private void OnDestroy()
    {
        SessionInfo.OnSessionDataChanged -= Refresh;
    }
}
