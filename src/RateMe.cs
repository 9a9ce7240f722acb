/*
 * Offer that stays available until its button is clicked once; a persisted flag then removes it
 * from the offers that can be chosen.
 */
using UnityEngine;

public class RateMe : SimpleOffer
{
	public override bool IsAvailable
	{
        get
        {
            return !PlayerPrefsAdapter.WasRateMeClicked;
        }
    }

	public override void Init (System.Action onOfferClick)
	{
		Debug.LogWarning ("Rate me intent here");
	}

    public void OnButtonClick()
    {
        Debug.LogWarning("AppStore/GooglePlay open here !");
        PlayerPrefsAdapter.WasRateMeClicked = true;
    }
}
