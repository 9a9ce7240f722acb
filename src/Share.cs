/*
 * Offer that is always available and ignores the click callback passed to Init.
 */
using UnityEngine;

public class Share : SimpleOffer
{
    public override bool IsAvailable
    {
        get
        {
            return true;
        }
    }

    public override void Init (System.Action onOfferClick)
    {
    }

    public void OnButtonClick()
    {
        Debug.LogWarning("Share intent here ");
    }
}
