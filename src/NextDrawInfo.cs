/*
 * Supplies the mascot draw price from an experiment's price list, halved for VIP accounts and
 * indexed by how many characters are unlocked.
 */
using System.Collections.Generic;
using UnityEngine;

public class NextDrawInfo
{
    private List<int> mascotPrices;

    public NextDrawInfo()
    {
        mascotPrices = MascotPriceExperiment.Instance.Variation;
        if(VIP.IsVIPAccount)
        {
            for(int i = 0; i < mascotPrices.Count; i++)
            {
                // Integer division, so 75 becomes 37.
                mascotPrices[i] = mascotPrices[i] / 2;
            }
        }
    }

    public int GetCurrentMascotPrice()
    {
        int unlockedCharacters = CharactersInfoDB.Instance.GetUnlockedCharactersCount();
        // One unlocked character uses index 0; counts past the end of the list reuse the last
        // price.
        return mascotPrices[Mathf.Clamp(unlockedCharacters - 1, 0, mascotPrices.Count - 1)];
    }
}
