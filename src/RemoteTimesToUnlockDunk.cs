/*
 * Parses the remote dunk unlock times, a ';'-separated list of floats, into Data in order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class RemoteTimesToUnlockDunk : RemoteData<List<float>>
{
    public RemoteTimesToUnlockDunk() : base(GTMParameters.TimesToDunkUnlock)
    {
    }

    protected override void ParseRemoteData(string data)
    {
        IsValid = true;
        Data = new List<float>();
        string[] times = data.Split(';');
        foreach (string time in times)
        {
            try
            {
                // Invariant culture makes '.' the decimal point on every device, so 1.5;2 yields
                // 1.5 and 2.0.
                float timeValue = Single.Parse(time, CultureInfo.InvariantCulture);
                Data.Add(timeValue);
            }
            catch(Exception)
            {
                Debug.LogError("Error when parsing remote times to dunk unlock!");
                // A bad entry marks the whole list invalid but keeps the values parsed before and
                // after it.
                IsValid = false;
            }
        }
    }
}
