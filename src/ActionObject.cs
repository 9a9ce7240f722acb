/*
 * Base for level objects: Init spawns, as a child model, the prefab the objects database maps to
 * Type, then keeps the level database. Subclasses override the type getter and the empty crash and
 * section-entry hooks.
 */
using System;
using UnityEngine;
using Spine;
using Spine.Unity;

public class ActionObject : MonoBehaviour
{
    public ActionObjectType Type {
        get
        {
           return GetActionObjectType();
        }
    }

    public Vector3 Position
    {
        get
        {
            return this.transform.position;
        }
    }

    protected GameObject model;

    private LevelDB levelDB;

    public virtual void Init(ActionObjectsDB actionObjectsDB, LevelDB levelDB, float groundPositon)
    {
        this.SpawnModel(actionObjectsDB);
        this.levelDB = levelDB;
    }

	protected void SpawnModel(ActionObjectsDB actionObjectsDB)
	{
		GameObject prefab = actionObjectsDB.Get(Type);
		model = Instantiate(prefab, transform);
		transform.localScale = Vector3.one;
		model.transform.localScale = Vector3.one;
		model.transform.localPosition = Vector3.zero;

		// Deactivates the first child. Instantiate appends the new model as the last child, so the
		// model is the one hidden only when the object had no child before.
		transform.GetChild(0).gameObject.SetActive(false);
	}

    public virtual void OnParentSectionEnter()
    {

    }

    public virtual void OnPlayerCrash()
    {

    }

    protected virtual ActionObjectType GetActionObjectType()
    {
        return ActionObjectType.None;
    }
}
