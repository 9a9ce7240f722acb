/*
 * A level section built from its child action objects. Init gathers them in child order.
 * SetAsFirst and SetBehind place the section so its start point, a fixed run distance before the
 * first action object, lands at the origin or at the previous section's end. A section's end is
 * its last action object's x. Activate notifies each action object.
 */
using System.Collections.Generic;
using UnityEngine;

public class Section : MonoBehaviour {

    public SectionDifficulty Difficulty {
        get {
            return difficulty;
        }
        set {
            difficulty = value;
        }
    }

    [SerializeField]
    private SectionDifficulty difficulty;

    public SectionName SectionName {
        get {
            return sectionName;
        }
    }
    [SerializeField]
    private SectionName sectionName;

    [SerializeField]
    private Transform actionObjectsHolder;

    private List<ActionObject> actionObjects;
    /// <summary>
    /// In seconds of running; the lead-in distance is 1.5 × DEFAULT_RUN_SPEED.
    /// </summary>
    private const float TIME_TO_RUN_BEFORE_EJECTOR = 1.5f;

    public void Init() {
        InitActionObjects();
    }

    public void SetAsFirst() {
        this.transform.position = this.transform.position - GetStartPoint();
    }

    public void SetBehind(Section section) {
        // Moves the start point to (previous end x, 0, 0). For example, with an end of 40 the
        // start lands at x 40 and the first object sits the lead-in distance further right.
        this.transform.position = Vector3.right * section.GetEndPoint() + (this.transform.position - GetStartPoint());
    }


    public List<ActionObject> GetActionObjects() {
        return actionObjects;
    }

    public void Activate() {
        foreach (ActionObject actionObject in actionObjects) {
            actionObject.OnParentSectionEnter();
        }
    }


    public float GetEndPoint() {
        // Requires Init to have run and at least one action object under the holder.
        return actionObjects[actionObjects.Count - 1].Position.x;
    }

    private Vector3 GetStartPoint() {
        return actionObjects[0].transform.position - (Vector3.right * TIME_TO_RUN_BEFORE_EJECTOR * PlayerMoveManager.DEFAULT_RUN_SPEED);
    }


    private void InitActionObjects() {
        actionObjects = new List<ActionObject>();
        for (int i = 0; i < actionObjectsHolder.childCount; i++) {
            // A child without an ActionObject adds null to the list.
            ActionObject actionObject = actionObjectsHolder.GetChild(i).GetComponent<ActionObject>();
            actionObjects.Add(actionObject);
        }
    }
}
