/*
 * Fills the main menu's right slot with the video gift when it is ready, otherwise with one
 * available simple offer. Every offer receives OnOfferClick, which refreshes coins, hides the gift
 * and the current offer, and picks again.
 */
using System;

using UnityEngine;

public class RightOfferInMainScene : MonoBehaviour
{
    [SerializeField]
    private VideoGift videoGift;

    [SerializeField]
    private SimpleOffer[] simpleOffers;

    private SimpleOffer choosedOffer;

    private Action refreshScoreAndCoins;

    public void Init(Action refreshGUI, ISessionInfo sessionInfo)
    {
        refreshScoreAndCoins = refreshGUI;
        videoGift.Init(sessionInfo, false, refreshGUI, null);

        
        if (videoGift.IsReady)
        {
            videoGift.Show();
        }
        else
        {
            foreach (var offer in simpleOffers)
            {
                offer.Init(OnOfferClick);
            }

            ChooseAnySimpleOffer();
        }
    }

    private void ChooseAnySimpleOffer()
    {
        var isOfferSet = false;
        choosedOffer = null;

        // Up to ten random picks come first. If none lands on an available offer, a scan takes the
        // first available one in array order. With none available at all, an error is logged and
        // nothing is shown.
        for (int attempts = 0; attempts < 10; attempts++)
        {
            choosedOffer = simpleOffers.RandomElement();
            if (choosedOffer.IsAvailable)
            {
                isOfferSet = true;
                break;
            }
        }

        if (!isOfferSet)
        {
            for (int i = 0; i < simpleOffers.Length; i++)
            {
                choosedOffer = simpleOffers[i];
                if (choosedOffer.IsAvailable)
                {
                    isOfferSet = true;
                    break;
                }
            }
        }

        if (isOfferSet)
        {
            choosedOffer.Show();
        }
        else
        {
            Debug.LogError("All offers are not available!");
        }
    }

    private void OnOfferClick()
    {
        refreshScoreAndCoins();

        videoGift.gameObject.SetActive(false);
        if (choosedOffer != null)
        {
            choosedOffer.Hide();
        }

        // The new pick can be the offer that was just hidden if it is still available.
        ChooseAnySimpleOffer();
    }
}
