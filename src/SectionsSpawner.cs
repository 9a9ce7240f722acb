/*
 * Keeps a rolling chain of level sections ahead of the player. Init wires up the selector,
 * initializer and stadium customizer; Restart clears everything and spawns the first section. Each
 * frame, Update fills the list up to sectionsReserve, moves currentSection on when the player
 * passes its end point, and returns the oldest section to the selector once the player is past the
 * second one. Each new section is initialized, placed behind the last one and registered with the
 * ActionObjectsController.
 */
using System;
using Random = UnityEngine.Random;
using System.Collections.Generic;
using UnityEngine;

public class SectionsSpawner : MonoBehaviour
{
    #region constants

    public const bool SECTION_ANALYTICS_ENABLED = false;

    #endregion

    [SerializeField]
    private int sectionsReserve;
    [SerializeField]
    private SectionSelector sectionsSelector;
    [SerializeField]
    private ActionObjectsMaterialApplier materialApplier;
    [SerializeField]
    private StadiumCustomizer stadiumCustomizer;

    /// <summary>
    /// Stays false until Restart, so Update does nothing until a first section exists and
    /// currentSection is set.
    /// </summary>
    private bool working;
    private Transform player;
    private List<Section> sections;
    private ActionObjectsController actionObjectsController;
    private Action onNewSectionEnter;
    private Section currentSection;
    private ActionObjectsDB actionObjectsDB;
    private SectionsInitializer sectionsInitializer;
    private LevelDB levelDB;
    private int sectionNumber;
    private SectionsAnalytic sectionsAnalytics;

    public void Init(ActionObjectsDB actionObjectsDB, LevelDB levelDB, Transform player, ActionObjectsController actionObjectsController, Action onNewSectionEnterCallback, ISessionInfo sessionInfo)
    {
        this.levelDB = levelDB;
        this.player = player;
        this.sectionsSelector.Init(sessionInfo);
        this.sectionsInitializer = new SectionsInitializer(player, actionObjectsDB, player.transform.position.y);
        this.actionObjectsController = actionObjectsController;
        this.onNewSectionEnter = onNewSectionEnterCallback;
        this.actionObjectsDB = actionObjectsDB;
        this.sections = new List<Section>();
        this.stadiumCustomizer.Init(levelDB, sessionInfo);
    }

    public void Restart()
    {
        stadiumCustomizer.Restart();
        actionObjectsController.Clear();
        ClearLevel();
        sectionNumber = 0;
        SpawnStart();
        working = true;
    }

    public void OnPlayerCrash()
    {
        actionObjectsController.OnPlayerCrash();
        SelbeDor.PlayerPerformance.SectionDeaths.Section.LogEvent(currentSection.SectionName);
    }

    public StadiumInfo GetStadiumInfoItf()
    {
        return this.stadiumCustomizer;
    }

    #region private methods

    void Update()
    {
        if (working)
        {
            if (sections.Count < sectionsReserve)
            {
                SpawnNext();
            }

            // Moves on at most one section per frame; this needs the following section to exist
            // already, which the fill-up above provides only when sectionsReserve is at least 2.
            if (currentSection.GetEndPoint() < player.position.x)
            {
                currentSection = sections[sections.IndexOf(currentSection) + 1];
                OnNewSectionEnter(currentSection);
                stadiumCustomizer.OnNextSectionEnter();
            }

            // The list head is dropped only after the player passes the end of the second section,
            // so the section just behind the player stays loaded; indexing sections[1] needs at
            // least two entries.
            if (sections[1].GetEndPoint() < player.position.x)
            {
                RemoveFirstSection();
            }
        }
    }

    private void ClearLevel()
    {
        sectionsSelector.Clear();
        sections.Clear();
    }

    private void SpawnStart()
    {
        var sectionFirst = sectionsSelector.GetFirstSection();
        sectionsInitializer.Initialize(sectionFirst, levelDB);
        sectionFirst.SetAsFirst();
        currentSection = sectionFirst;
        OnNewSectionEnter(sectionFirst);
        actionObjectsController.Add(sectionFirst);
        sections.Add(sectionFirst);
        sectionNumber++;
    }

    private void SpawnNext()
    {
        var nextSection = sectionsSelector.GetNextSection(sectionNumber);
        sectionsInitializer.Initialize(nextSection, levelDB);
        nextSection.SetBehind(sections[sections.Count - 1]);
        actionObjectsController.Add(nextSection);
        sections.Add(nextSection);
        sectionNumber++;
    }

    /// <summary>
    /// Only the head is removed; currentSection is already past it, since removal waits for the
    /// second section's end.
    /// </summary>
    private void RemoveFirstSection()
    {
        var section = sections[0];
        sectionsSelector.ReturnSection(section);
        sections.RemoveAt(0);
    }

    /// <summary>
    /// The callback runs before Activate, both for the first section and for each section the
    /// player reaches.
    /// </summary>
    private void OnNewSectionEnter(Section section)
    {
        onNewSectionEnter();
        section.Activate();
    }

    #endregion
}
