/*
 * Checks a section prefab by instantiating and initializing a copy and inspecting its action
 * objects. There must be at least three, with exactly one Ejector placed first and exactly one
 * Basket placed last, and none of type None. Their x positions must not decrease in list order.
 * Each failed rule logs an error with the instance as context and stops the remaining checks; the
 * copy is destroyed only when every check passes.
 */
using System.Collections.Generic;
using Random = UnityEngine.Random;
using UnityEngine;
using System.Linq;

public class SectionsCoherenceChecker
{
    public void CheckSections(List<Section> sections)
    {
    }

    private void CheckSection(Section sectionPrefab)
    {
        var section = Object.Instantiate(sectionPrefab);
        section.Init();
        var actionObjects = section.GetActionObjects();
        // Stops here before the checks below that read the first and last elements.
        if (actionObjects.Count < 3)
        {
            Debug.LogError("SectionsCoherenceChecker. actionObjects.Count < 3", section);
            return;
        }

        if (actionObjects.FindAll(x => x.Type == ActionObjectType.Ejector).Count != 1)
        {
            Debug.LogError("SectionsCoherenceChecker. In each section should be exactly one Ejetor", section);
            return;
        }

        if (actionObjects.FindAll(x => x.Type == ActionObjectType.Basket).Count != 1)
        {
            Debug.LogError("SectionsCoherenceChecker. In each section should be exactly one Basket", section);
            return;
        }

        if (actionObjects[0].Type != ActionObjectType.Ejector)
        {
            Debug.LogError("SectionsCoherenceChecker. First action object in hierarchy must be Ejector", section);
            return;
        }

        if (actionObjects[actionObjects.Count - 1].Type != ActionObjectType.Basket)
        {
            Debug.LogError("SectionsCoherenceChecker. Last action object in hierarchy must be Basket", section);
            return;
        }

        if (actionObjects.FindAll(x => x.Type == ActionObjectType.None).Count > 0)
        {
            Debug.LogError("SectionsCoherenceChecker. ActionObjectType - None detected", section);
            return;
        }

        if (IsErrorInActionObjectPositions(actionObjects))
            return;

        Object.Destroy(section.gameObject);
    }

    /// <summary>
    /// Compares each object with the one before it, on both Position.x and transform.position.x,
    /// and keeps going after a mismatch so every misplaced pair is logged; for example, x values 0,
    /// 5, 3, 2 log two errors (5→3 and 3→2) and return true.
    /// </summary>
    private bool IsErrorInActionObjectPositions(List<ActionObject> actionObjects)
    {
        ActionObject previous = null;
        bool error = false;
        foreach (var actionObject in actionObjects)
        {
            if (previous != null)
            {
                if (actionObject.Position.x < previous.Position.x || actionObject.transform.position.x < previous.transform.position.x)
                {
                    error = true;
                    Debug.LogError(string.Format("SectionsCoherenceChecker. {0} is before {1} but should be after according to hierarchy", actionObject.gameObject.name, previous.gameObject.name), actionObject.gameObject);
                }
            }
            previous = actionObject;
        }

        return error;
    }
}
