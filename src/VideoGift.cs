/*
 * Offers coins for watching a rewarded ad, or for free to VIP accounts once a cooldown in minutes
 * has passed since the last collection. Init decides IsReady and fixes the prize. A click reaches
 * Reward either directly or through the ad. A fully watched reward adds the coins, stores the
 * collection time, plays the coin animation and runs the menu exit animation before refreshing the
 * GUI.
 */
using System;
using UnityEngine;

public class VideoGift : MonoBehaviour
{
	[SerializeField]
	private VideoGiftAnimation animation;
	[SerializeField]
	private CustomFontText ammountText;
	[SerializeField]
	private SkinSelectorVIP skinSelector;

	private int chosenPrizeValue;
	private bool wasButtonClicked;
	private Action refreshGUI;
	private JalvoVio.AdAdapter adAdapter;
	private MainSceneUpperMenuAnimation animations;

	[SerializeField]
	private bool useRemoteVideoColldownIfVIP;
	[SerializeField]
	private float cooldownIfVIP = 5.0f;

	public bool IsReady { get; private set; }

	public void Init(ISessionInfo sessionInfo, bool isFirstLoading, Action refreshGUI, MainSceneUpperMenuAnimation animations)
	{
		if (useRemoteVideoColldownIfVIP)
        {
			cooldownIfVIP = GTMParameters.VideoGiftCooldownIfVIP;
		}

		this.animations = animations;

		adAdapter = JalvoVio.AdAdapter.GetInstance();
		skinSelector.RefreshSkin();
		if (IsAvailable())
		{
			this.refreshGUI = refreshGUI;
			chosenPrizeValue = GTMParameters.VideoGiftCoinsAmmount;
			ammountText.prop.textValue = GTMParameters.VideoGiftCoinsAmmount.ToString();
			ammountText.Refresh();
			IsReady = true;
		}
		else
		{
			IsReady = false;
		}
	}

	public void OnButtonClick()
	{
		// The flag is set only after a full reward, so a skipped ad lets the player try again.
		if (!wasButtonClicked)
		{
			GiveGift();
		}
	}

	public void Show()
	{
		gameObject.SetActive(true);
		IsReady = true;
	}

	public void Hide()
	{
		gameObject.SetActive(false);
		IsReady = false;
	}

	private void GiveGift()
	{
		if (VIP.IsVIPAccount)
		{
			Reward(true);
		}
		else
		{
			Singleton<SoundManager>.Instance.MuteMusicWhenMinimised();
			adAdapter.ShowRewardAds(null, Reward);
		}
	}

	private void Reward(bool wasFullyWatched)
	{
		// The unmute runs on every outcome, the VIP path included.
		Singleton<SoundManager>.Instance.UnmuteMusicWhenMaximised();
		if (wasFullyWatched)
		{
			PlayerPrefsAdapter.VideoGiftCollectedTime = DateTime.UtcNow;
            Singleton<PlayerData>.Instance.SetCoinsCount(Singleton<PlayerData>.Instance.GetCoinsCount() + chosenPrizeValue);
			animation.RunAnimation();
			wasButtonClicked = true;

			TryLogEvent();
			animations.Exit(refreshGUI);
		}
		else
		{
			refreshGUI();
		}
	}

	private void TryLogEvent()
	{
		if (!VIP.IsVIPAccount)
		{
			SelbeDor.Offers.VideoGift.Collected.LogEvent();
		}

		PlayerPrefsAdapter.VideoGiftCollectedTimes++;
		if(PlayerPrefsAdapter.VideoGiftCollectedTimes == 1)
        {
			SelbeDor.Onboarding.FirstTimes.VideoGiftCollected.LogEvent();
		}
	}

	private bool IsAvailable()
	{
		// && binds before ||, so the gift is available for non-VIP when an ad is ready, or for VIP
		// after the cooldown.
		return (!VIP.IsVIPAccount && adAdapter.IsRewardAdReady() || (VIP.IsVIPAccount && IsAfterCooldown()));
	}

	private bool IsAfterCooldown()
	{
		// E.g. with a cooldown of 5 and the last collection 3 minutes ago, 3 >= 5 fails and the
		// VIP player waits.
		return (DateTime.UtcNow - PlayerPrefsAdapter.VideoGiftCollectedTime).TotalMinutes >= cooldownIfVIP;
	}
}
