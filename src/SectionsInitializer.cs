/*
 * Prepares a freshly spawned section for play: it initialises the section, then each of its action
 * objects with the action-object database, the level database and the ground height. Ejectors also
 * get the duration of the player's first jump animation, read once from the player in the
 * constructor.
 */
using UnityEngine;

public class SectionsInitializer
{
    private ActionObjectsDB actionObjectsDB;
    private float groundPosition;
    /// <summary>
    /// Overwritten in the constructor with the player's first jump animation time.
    /// </summary>
    private float firstJumpAnimation = 1;

    public SectionsInitializer(Transform player, ActionObjectsDB actionObjectsDB, float groundPosition)
    {
        firstJumpAnimation = player.GetComponent<PlayerAnimationController>().GetFirstJumpAnimationTime();
        this.actionObjectsDB = actionObjectsDB;
        this.groundPosition = groundPosition;
    }

    public void Initialize(Section section, LevelDB levelDB)
    {
        // The section is initialised before GetActionObjects is read.
        section.Init();
        foreach (var actionObject in section.GetActionObjects())
        {
            // The check uses the exact type, so a subclass of EjectorActionObject would take the
            // generic Init path.
            if (actionObject.GetType() == typeof(EjectorActionObject))
            {
                var ejector = (EjectorActionObject) actionObject;
                ejector.Init(actionObjectsDB, levelDB, firstJumpAnimation, groundPosition);
            }
            else
            {
                actionObject.Init(actionObjectsDB, levelDB, groundPosition);
            }
        }
    }
}
