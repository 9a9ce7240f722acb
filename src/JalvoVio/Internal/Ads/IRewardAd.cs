using System;

namespace JalvoVio.Internal.Ads
{
	// The rewarded video SDK that AdAdapter drives; the callback tells whether the reward was earned.
	public interface IRewardAd
	{
		bool IsReady { get; }
		void InitializeAndRequest ();
		void ShowRewardAd (string placement, Action<bool> onFinishCallback);
	}
}
