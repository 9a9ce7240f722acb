using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Mascot prices of the running A/B test variant: the remote MascotPrices list when it parses,
/// else the default list. Read once; every read of Variation returns a fresh copy.
/// </summary>
public class MascotPriceExperiment : Singleton<MascotPriceExperiment>
{
    [SerializeField]
    private List<int> defaultPrices = new List<int>();

    private List<int> prices;

    public List<int> Variation
    {
        get
        {
            if (prices == null)
            {
                RemoteDrawPrice remotePrices = new RemoteDrawPrice();
                prices = remotePrices.IsValid && remotePrices.Data.Count > 0 ? remotePrices.Data : defaultPrices;
            }
            return new List<int>(prices);
        }
    }
}
