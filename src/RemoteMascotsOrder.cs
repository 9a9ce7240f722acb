/*
 * Parses the remote mascot order, a ';'-separated list of character type names, into the list
 * CharactersInfoDB uses as its store order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RemoteMascotsOrder : RemoteData<List<CharacterType>>
{
    public RemoteMascotsOrder() : base(GTMParameters.MascotsOrder)
    {
    }

    protected override void ParseRemoteData(string stringData)
    {
        IsValid = true;
        Data = new List<CharacterType>();

        try
        {
            // Trailing separators are dropped so A;B; yields two names instead of an empty third
            // one.
            stringData = stringData.TrimEnd(';');
            string[] mascotsString = stringData.Split(';');
            foreach (string mascotString in mascotsString)
            {
                try
                {
                    CharacterType character = (CharacterType) Enum.Parse(typeof(CharacterType), mascotString);
                    Data.Add(character);
                }
                catch (Exception)
                {
                    // Names unknown to this build are skipped without affecting IsValid; an empty
                    // string likewise ends as a valid empty list.
                    Debug.LogWarning(string.Format("Mascot \"{0}\" is not available in this app version!", mascotString));
                }
            }
        }
        catch (Exception)
        {
            Debug.LogError("Error when parsing remote mascotsOrder!");
            // Reached only when the string itself cannot be handled, such as a null value failing
            // at TrimEnd.
            IsValid = false;
        }
    }

}
