/*
 * Chooses which level section to spawn next and hands creation and disposal to a SectionsFactory.
 * Init must run first: it builds a per-section difficulty table from the serialized sections,
 * overrides entries with remote difficulty data when enabled, creates the difficulty selector and
 * initialises the factory with the same section list. After that, GetFirstSection returns the
 * configured opening section, and GetNextSection asks the difficulty selector for a name based on
 * the current score. The debug fields bypass all of this and return either a fixed testing section
 * or a random one.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SectionSelector : MonoBehaviour
{
    [SerializeField]
    private DifficultyProgression progressionController;

    [SerializeField]
    private List<Section> sections;

    [SerializeField]
    private SectionName firstSection;

    [SerializeField]
    private SectionsFactory factory;
    
    /// <summary>
    /// Debug overrides: assigning testingSection or ticking randomSection makes both
    /// GetFirstSection and GetNextSection ignore score and difficulty.
    /// </summary>
    [Header("DEBUG")]
    [SerializeField]
    private Section testingSection;
    [SerializeField]
    private bool randomSection;
    [SerializeField]
    private bool useRemoteData = true;

    private ISessionInfo sessionInfo;
    private SectionDifficultySelector difficultySelector;
    /// <summary>
    /// Name and difficulty pairs, first filled from the serialized sections and then adjusted by
    /// remote data; this is the table the difficulty selector picks from.
    /// </summary>
    private List<RemoteSectionsDifficulty.RemoteSectionInfo> sectionsDifficultyInfo;

    public void Init(ISessionInfo sessionInfo)
    {
        // A testing section replaces the whole serialized list, so the difficulty table and the
        // factory only ever know that one section.
        if (testingSection != null)
        {
            sections.Clear();
            sections.Add(testingSection);
        }

        // Order matters: the table has to exist before TryGetRemoteData, which only edits entries
        // already in it.
        CreateSectionsDifficultyInfo();
        TryGetRemoteData();

        difficultySelector = new SectionDifficultySelector(progressionController);

        this.sessionInfo = sessionInfo;
        factory.Init(sections);
    }

    public void Clear()
    {
        factory.Clear();
    }

    public Section GetFirstSection()
    {
        if (testingSection != null || randomSection)
        {
            return GetSectionInTestMode();
        }

        return factory.GetSection(firstSection);
    }

    public Section GetNextSection(int atScore)
    {
        if (testingSection != null || randomSection)
        {
            return GetSectionInTestMode();
        }

        // The name returned here must match one of the prefabs given to the factory, because the
        // factory looks prefabs up by name.
        var sectionName = difficultySelector.GetSectionAtScore(atScore, sectionsDifficultyInfo);

        return factory.GetSection(sectionName);
    }

    public void ReturnSection(Section section)
    {
        factory.ReturnSection(section);
    }

    private Section GetSectionInTestMode()
    {
        // When both debug options are set, the random pick wins over the testing section.
        if (randomSection)
        {
            return factory.GetSection(sections.RandomElement().SectionName);
        }
        else if (testingSection != null)
        {
            return factory.GetSection(testingSection.SectionName);
        }

        return null;
    }

    private void CreateSectionsDifficultyInfo()
    {
        sectionsDifficultyInfo = new List<RemoteSectionsDifficulty.RemoteSectionInfo>();
        foreach (var section in sections)
        {
            sectionsDifficultyInfo.Add(new RemoteSectionsDifficulty.RemoteSectionInfo(section.SectionName, section.Difficulty));
        }
    }

    /// <summary>
    /// Remote values only override difficulties of sections already in the table; remote entries
    /// whose names match no local section are ignored, and when the remote data is invalid or
    /// useRemoteData is off, the local difficulties stay.
    /// </summary>
    private void TryGetRemoteData()
    {
        if (useRemoteData)
        {
            var sectionDifficulty = new RemoteSectionsDifficulty();
            if (sectionDifficulty.IsValid)
            {
                foreach (var remoteSectionInfo in sectionDifficulty.Data)
                {
                    var sectionInfo = sectionsDifficultyInfo.FirstOrDefault(x => x.sectionName == remoteSectionInfo.sectionName);
                    if (sectionInfo != null)
                    {
                        sectionInfo.difficulty = remoteSectionInfo.difficulty;
                    }
                }
            }
        }
    }
}
