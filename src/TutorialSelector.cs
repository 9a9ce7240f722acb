/*
 * Picks one tutorial variant, either fixed in the inspector or chosen at random per run, and
 * forwards Init and Run to it only while the player's record score is below 2. Otherwise, or when
 * no list entry matches the chosen version, the selector destroys its own object. Init must
 * precede Run, because Run and GetTutorial use the entry Init stored.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class TutorialSelector : MonoBehaviour
{
    [SerializeField]
    private List<TutorialItem> tutorials;

    [SerializeField]
    private TutorialVersion selectedTutorial;
    [SerializeField]
    private bool useRandomTutorial;

    private TutorialItem currentTutorial;

    public void Init(PlayerInput playerInput)
    {
        if (useRandomTutorial)
            selectedTutorial = CommonMethods.GetRandomEnum<TutorialVersion>();

        // FirstOrDefault yields null when no entry has the chosen version; the check below then
        // destroys the selector instead of initialising.
        currentTutorial =  tutorials.FirstOrDefault(x => x.version == selectedTutorial);

        if (ShouldFireTutorial() && currentTutorial != null)
            currentTutorial.tutorialItem.Init(playerInput);
        else
            Destroy(gameObject);

    }

    public void Run()
    {
        if (ShouldFireTutorial() && currentTutorial != null)
            currentTutorial.tutorialItem.Run();
        else
            Destroy(gameObject);
    }

    private bool ShouldFireTutorial()
    {
        // A record of 0 or 1 shows a tutorial; a record of 2 or more skips it.
        return Singleton<PlayerData>.Instance.GetRecordScore() < 2;
    }

    public Tutorial GetTutorial()
    {
        return currentTutorial != null ? currentTutorial.tutorialItem : null;
    }

    [System.Serializable]
    private class TutorialItem
    {
        public Tutorial tutorialItem;
        public TutorialVersion version;
    }
}
