/*
 * Parses the remote mascot price list, a ';'-separated list of integers such as 100;200;500,
 * keeping their order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RemoteDrawPrice : RemoteData<List<int>>
{
    public RemoteDrawPrice() : base(GTMParameters.MascotPrices)
    {
    }

    protected override void ParseRemoteData(string data)
    {
        IsValid = true;
        Data = new List<int>();
        string[] pricesString = data.Split(';');
        foreach (string priceString in pricesString)
        {
            try
            {
                int cost = Int32.Parse(priceString);
                Data.Add(cost);
            }
            catch (Exception)
            {
                Debug.LogError("Error when parsing remote mascot prices!");
                // Any entry that is not an integer, including an empty one from a trailing ';',
                // marks the result invalid; the other prices are still kept.
                IsValid = false;
            }
        }
    }
}
