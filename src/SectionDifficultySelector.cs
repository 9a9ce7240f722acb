/*
 * Picks a section name for a score. It asks DifficultyProgression which difficulties are allowed
 * at that score, gathers every available remote section with one of them, and returns one at
 * random. The constructor also initialises the progression.
 */
using System.Collections.Generic;
using UnityEngine;
using static CommonExtensions;

public class SectionDifficultySelector {

    private DifficultyProgression difficultyController;

    public SectionDifficultySelector(DifficultyProgression difficultyController) {
        this.difficultyController = difficultyController;
        this.difficultyController.Init();
    }

    public SectionName GetSectionAtScore(int score, List<RemoteSectionsDifficulty.RemoteSectionInfo> availableSections) {
        List<SectionDifficulty> availableDifficulties = difficultyController.GetAvailableDifficultiesAtScore(score);
        List<RemoteSectionsDifficulty.RemoteSectionInfo> remoteSections = new List<RemoteSectionsDifficulty.RemoteSectionInfo>();
        foreach (SectionDifficulty item in availableDifficulties) {
            // A difficulty listed twice adds its sections twice, doubling their chance of being
            // picked.
            remoteSections.AddRange(availableSections.FindAll(x => x.difficulty == item));
        }

        RemoteSectionsDifficulty.RemoteSectionInfo remoteSection = remoteSections.RandomElement();
        return remoteSection.sectionName;
    }
}
