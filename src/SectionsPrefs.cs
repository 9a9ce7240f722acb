/*
 * Saves and restores an ordered set of sections in player prefs as a single string of section
 * names, each followed by a semicolon. Loading turns each stored name back into a Section from the
 * list given to the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

public class SectionsPrefs
{
    private const char SEPARATOR = ';';
    private List<Section> availableSections;

    public SectionsPrefs(List<Section> availableSections)
    {
        this.availableSections = availableSections;
    }

    public List<Section> Load()
    {
        // An empty stored string counts as no saved set, and Load then returns null rather than an
        // empty list.
        var sectionsString = PlayerPrefsAdapter.CurrentSectionsSet;

        if (sectionsString != string.Empty)
        {
            // Save puts a separator after every name, so ["A", "B"] is stored as "A;B;" and splits
            // into "A", "B" and a trailing empty piece; any piece that matches no available
            // section name is dropped.
            var splittedSectionsString = sectionsString.Split(SEPARATOR);
            var result = new List<Section>();
            foreach (var sectionString in splittedSectionsString)
            {
                var section = availableSections.FirstOrDefault(x => x.SectionName.ToString() == sectionString);
                if (section != null)
                {
                    result.Add(section);
                }
            }

            // Order and duplicates from the stored string are kept in the result.
            return result;
        }

        return null;
    }

    public void Save(List<Section> toSave)
    {
        var sectionsString = new StringBuilder();
        foreach (var section in toSave)
        {
            // Saving an empty list stores an empty string, which Load reads back as null.
            sectionsString.Append(string.Format("{0}{1}", section.SectionName.ToString(), SEPARATOR));
        }

        PlayerPrefsAdapter.CurrentSectionsSet = sectionsString.ToString();
    }
}
