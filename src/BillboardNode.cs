/*
 * Background layer node carrying a billboard whose ad sprite is hidden or shown by setting its
 * alpha to 0 or 1. The renderer keeps its sprite and only becomes transparent or opaque.
 */
using UnityEngine;

public class BillboardNode : LayerNode
{
    [SerializeField]
    private BillboardAdType billboardAdType;

    [SerializeField]
    private SpriteRenderer billboardBG;
    [SerializeField]
    private SpriteRenderer billboardAd;

    protected override void InitConcrete()
    {
        base.InitConcrete();
    }

    public void HideAds()
    {
        billboardAd.color = billboardAd.color.ChangeA(0);
    }

    public void ShowAds()
    {
        billboardAd.color = billboardAd.color.ChangeA(1);
    }

    public enum BillboardAdType
    {
        FTL,
        DC,
        GR,
        JB
    }
}
