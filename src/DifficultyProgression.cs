/*
 * Maps a score to the section difficulties allowed at it, using inclusive score ranges. Init swaps
 * the serialized steps for remote data when that data reports itself valid.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DifficultyProgression
{
    [System.Serializable]
    public class DifficultyProgressionStep
    {
        public SectionDifficulty difficulty;
        public int fromScore;
        public int toScore;
    }

    [SerializeField]
    private List<DifficultyProgressionStep> progression;

    public void Init()
    {
        RemoteDifficultyProgression remoteProgression = new RemoteDifficultyProgression();
        if (remoteProgression.IsValid)
        {
            progression = remoteProgression.Data;
        }
    }

    public List<SectionDifficulty> GetAvailableDifficultiesAtScore(int score)
    {
        List<SectionDifficulty> difficulties = new List<SectionDifficulty>();
        foreach (var progressionStep in progression)
        {
            // Both bounds are inclusive and overlapping steps all match. With steps covering 0–10
            // and 5–20, a score of 7 returns both difficulties.
            if (score >= progressionStep.fromScore && score <= progressionStep.toScore)
            {
                difficulties.Add(progressionStep.difficulty);
            }
        }

        // When no step covers the score, for example 25 with the steps above, the three Hard
        // difficulties are returned.
        if (difficulties.Count == 0) {
            difficulties.Add(SectionDifficulty.Hard_1);
            difficulties.Add(SectionDifficulty.Hard_2); 
            difficulties.Add(SectionDifficulty.Hard_3);
        }
        return difficulties;
    }
}
