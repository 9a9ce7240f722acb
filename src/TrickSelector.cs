/*
 * Picks the dunk the player performs next. Unlocked dunks that were never performed, tracked by
 * PlayerPrefs keys, are handed out first in list order. After that the previous dunk is excluded,
 * and one is drawn either uniformly, once every dunk is unlocked, or by the weights in dunkRanges.
 * Each pick also unlocks the dunk's achievement once, while the ranking service is authenticated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalvoVio;
using CrimsonUI;
using UnityEngine;

public class TrickSelector : MonoBehaviour, CurrentTrickProvider
{
    /// <summary>
    /// Consecutive bands counted from the end of the unlocked list: the first band covers the last
    /// ammount entries, and each entry in a band gets weight / ammount.
    /// </summary>
    [SerializeField] private List<TrickRange> dunkRanges;

    /// <summary>
    /// True until this component makes its first pick, so that pick excludes nothing.
    /// </summary>
    private bool firstDunkInGame = true;
    private DunkType currentDynkType;
    private DunkType previousDunkType;

    [Serializable]
    public class TrickRange
    {
        public float weight;
        public int ammount;
    }

    /// <summary>
    /// During the tutorial this always reports Windmill, whatever was picked.
    /// </summary>
    public DunkType GetCurrentDunk() => Tutorial.IsTutorial ? DunkType.Windmill : currentDynkType;

    public DunkType SetNewDunk()
    {
        List<DunkType> unlockedTricksList = Singleton<PlayerData>.Instance.GetUnlockedDunks();

        //performed check
        if (unlockedTricksList.Exists(v => !PlayerPrefs.HasKey(v.ToString() + "Performed")))
        {
            // Marks the dunk as performed right away, so each unlocked dunk appears once before
            // random picks begin.
            DunkType dt = unlockedTricksList.First(v => !PlayerPrefs.HasKey(v.ToString() + "Performed"));
            PlayerPrefs.SetInt(dt.ToString() + "Performed", 1);
            currentDynkType = dt;

            previousDunkType = currentDynkType;
            firstDunkInGame = false;
        }
        else
        {
            //remove previous dunk from the list to avoid double drop of the same trick
            if (!firstDunkInGame)
            {
                // Except also removes duplicates. With a single unlocked dunk the result is empty,
                // so the full list is kept and the same dunk repeats.
                var _list = unlockedTricksList.Except(new[] {previousDunkType}).ToList();
                if (_list.Count > 0)
                {
                    unlockedTricksList = _list;
                }
                else
                {
                    Debug.LogWarning("Dunk list exmpty " + unlockedTricksList.Count + " : last dunk type " +
                                     previousDunkType);
                }
            }

            //random choose
            if (Singleton<PlayerData>.Instance.GetUnlockedDunksCount() >=
                TricksDB.Instance.GetAllAvailableDunks().Count)
            {
                currentDynkType = CommonExtensions.RandomElement(unlockedTricksList);
            }
            else
            {
                // Weighted pick, so later entries in the unlocked list can be favoured through
                // dunkRanges.
                currentDynkType = unlockedTricksList[GetNewTrickIndex(dunkRanges, unlockedTricksList.Count)];
            }

            previousDunkType = currentDynkType;
            firstDunkInGame = false;
        }

        //achievement
        DunkInfo dunkInfo = TricksDB.Instance.GetDunkInfo(currentDynkType);
        // When not authenticated nothing is recorded, so the unlock is tried again on a later pick
        // of this dunk.
        if (Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.p_IsAuthenticated)
        {
            if (!PlayerPrefs.HasKey(dunkInfo.Achievement + "Earned"))
            {
                Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.AchievementUnlock(dunkInfo.Achievement);
                PlayerPrefs.SetInt(dunkInfo.Achievement + "Earned", 1);
            }
        }

        // Goes through GetCurrentDunk, so the tutorial still gets Windmill even though the pick
        // above was made and recorded.
        return GetCurrentDunk();
    }


    /// <summary>
    /// The last list entry gets order 0. E.g. ranges (0.5, 1) and (0.5, 2) with 4 tricks give
    /// weights [0.25, 0.25, 0.25, 0.5], summing to 1.25, so the last trick has a 40% chance.
    /// </summary>
    public static int GetNewTrickIndex(List<TrickRange> trickRanges, int unlockedTricksCount)
    {
        List<float> probabilitiesList = new List<float>();
        float propabilitiesSum = 0;
        for (int orderIndex = 0; orderIndex < unlockedTricksCount; orderIndex++)
        {
            float probability = GetProbability(trickRanges, unlockedTricksCount - orderIndex - 1);
            propabilitiesSum += probability;
            probabilitiesList.Add(probability);
        }

        return GetRandomIndex(probabilitiesList, propabilitiesSum);
    }

    /// <summary>
    /// Orders past every band reuse the last band's per-entry weight, so trickRanges must hold at
    /// least one band.
    /// </summary>
    static float GetProbability(List<TrickRange> trickRanges, int order)
    {
        int last = 0;
        for (int i = 0; i < trickRanges.Count; i++)
        {
            var range = trickRanges[i];
            if (order < last + range.ammount)
                return range.weight / range.ammount;
            last += range.ammount;
        }

        return trickRanges[trickRanges.Count - 1].weight / trickRanges[trickRanges.Count - 1].ammount;
    }

    /// <summary>
    /// Random.Range picks a point in the total, and the walk returns the first index whose running
    /// sum reaches it; e.g. with [0.25, 0.25, 0.25, 0.5], a point of 0.6 returns 2. An empty list
    /// falls through to 0.
    /// </summary>
    static int GetRandomIndex(List<float> probabilities, float propabilitiesSum)
    {
        float random = UnityEngine.Random.Range(0f, propabilitiesSum);
        float tempSum = 0f;

        for (int i = 0; i < probabilities.Count; i++)
        {
            if (random <= tempSum + probabilities[i])
            {
                return i;
            }

            tempSum += probabilities[i];
        }

        Debug.LogError("RandomIndex exception");
        return 0;
    }
}
