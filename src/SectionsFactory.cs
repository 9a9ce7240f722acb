/*
 * Spawns section instances from a list of prefabs and keeps track of every live instance so they
 * can be destroyed one by one or all at once. Init must be called before the other methods,
 * because it creates the tracking list and runs a coherence check on the prefabs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SectionsFactory : MonoBehaviour
{
    private List<Section> sections;
    private List<Section> instantiatedSections;

    public void Init(List<Section> sections)
    {
        // Keeps the caller's list itself, so GetAllSectionPrefabs hands back that same list
        // object.
        this.sections = sections;
        this.instantiatedSections = new List<Section>();

        new SectionsCoherenceChecker().CheckSections(sections);
    }

    public void Clear()
    {
        foreach (var section in instantiatedSections)
        {
            DestroySection(section);
        }

        // Only instances created through GetSection are tracked, so Clear destroys just those.
        instantiatedSections.Clear();
    }

    public Section GetSection(SectionName name)
    {
        var result = GetNewSection(name);
        instantiatedSections.Add(result);
        return result;
    }

    /// <summary>
    /// Untracks the instance before destroying it, so a later Clear does not try to destroy it
    /// again.
    /// </summary>
    public void ReturnSection(Section section)
    {
        instantiatedSections.Remove(section);
        DestroySection(section);
    }

    public List<Section> GetAllSectionPrefabs()
    {
        return sections;
    }

    private Section GetNewSection(SectionName name)
    {
        // Takes the first prefab whose SectionName matches; new instances are parented under the
        // factory's own transform.
        var sectionPrefab = sections.FirstOrDefault(x => x.SectionName == name);
        return Instantiate(sectionPrefab.gameObject, transform).GetComponent<Section>();
    }

    private void DestroySection(Section section)
    {
        Destroy(section.gameObject);
    }
}
