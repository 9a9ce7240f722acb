/*
 * Keeps the ordered list of action objects collected from sections, plus a cursor index into it.
 * Callers read the object at the cursor, peek ahead by an offset, or move the cursor forward. Add
 * appends without moving the cursor, and Clear empties the list and resets the cursor to zero.
 * Every lookup goes through GetCurrentActionObject, which logs an error and returns null when the
 * index runs past the end.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActionObjectsController : CurrentActionObject
{
    private int currentActionObjectIndex;
    private List<ActionObject> actionObjects;

    public ActionObjectsController()
    {
        actionObjects = new List<ActionObject>();
    }

    public void Clear()
    {
        actionObjects.Clear();
        currentActionObjectIndex = 0;
    }

    public void Add(Section newSection)
    {
        actionObjects.AddRange(newSection.GetActionObjects());
    }

    /// <summary>
    /// Always advances at least once, even when the current object is already an ejector. It then
    /// keeps advancing until the cursor rests on one.
    /// </summary>
    public void SkipToNextEjector()
    {
        MoveCurrentObjectToNext();

        while (
            GetCurrentActionObject().Type != ActionObjectType.Ejector)
        {
            MoveCurrentObjectToNext();
        }
    }

    /// <summary>
    /// Scans forward without moving the cursor. Offset 0 is checked first, so a basket at the
    /// cursor returns itself; with a trampoline at the cursor and a basket after it, the offset
    /// stops at 1.
    /// </summary>
    public BasketActionObject GetNextBasket()
    {
        int nextBaseketOffset = 0;

        while (
            GetCurrentActionObject(nextBaseketOffset).Type != ActionObjectType.Basket)
        {
            ++nextBaseketOffset;
        }
        return GetActionObject<BasketActionObject>(nextBaseketOffset);
    }

    public void MoveCurrentObjectToNext()
    {
        ++currentActionObjectIndex;
    }

    public ActionObject GetNextActionObject()
    {
       return GetCurrentActionObject(1);
    }

    public EjectorActionObject GetEjector()
    {
        return GetActionObject<EjectorActionObject>();
    }

    public TrampolineActionObject GetTrampoline()
    {
        return GetActionObject<TrampolineActionObject>();
    }

    public BasketActionObject GetBasket()
    {
        return GetActionObject<BasketActionObject>();
    }

    public ActionObject GetCurrentActionObject(int offset = 0)
    {
        if (actionObjects.Count > currentActionObjectIndex + offset 
            && actionObjects[currentActionObjectIndex + offset] != null)
        {
            return actionObjects[currentActionObjectIndex + offset];
        }
        Debug.LogError("ActionObject not available!");
        return null;
    }

    /// <summary>
    /// Collects the previous, current and next objects first and notifies them afterwards. Offsets
    /// that land before index 0 or at Count and beyond are skipped, so at index 0 only two objects
    /// are notified.
    /// </summary>
    public void OnPlayerCrash()
    {
        List<ActionObject> actionObjectsToUpdate = new List<ActionObject>();
        for (int currentOffset = -1; currentOffset <= 1; ++currentOffset)
        {
            if (currentActionObjectIndex + currentOffset >= 0 && currentActionObjectIndex + currentOffset < actionObjects.Count)
            {
                actionObjectsToUpdate.Add(GetCurrentActionObject(currentOffset));
            }
        }

        foreach (var actionObject in actionObjectsToUpdate)
        {
            actionObject.OnPlayerCrash();
        }
    }

    private T GetActionObject<T>(int offset = 0) where T : ActionObject
    {
        // This is a direct cast, so an entry of a different ActionObject type throws
        // InvalidCastException instead of reaching the null branch.
        T actionObject = (T)GetCurrentActionObject(offset);
        if (actionObject != null)
        {
            return actionObject;
        }
        Debug.Log("GetActionObject null reference. Type: " + typeof(T).Name);
        return null;
    }
}
