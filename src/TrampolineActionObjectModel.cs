/*
 * Puts together the visual part of a trampoline. Init shows either the ground variant or the
 * in-air variant, aligns this model with the action object by that variant's pivot, initialises
 * it, and then initialises the physics with the chosen variant's skeleton. The chosen variant
 * becomes the source for GetSkeletonAnimation from then on.
 */
using UnityEngine;

public class TrampolineActionObjectModel : MonoBehaviour
{
    [SerializeField]
    private TrampolineActionObjectOnGroundSubModel onGroundSubModel;
    [SerializeField]
    private TrampolineActionObjectInAirSubModel inAirSubModel;
    [SerializeField]
    private ActionObjectPhysic physic;

    private TrampolineSubModelProvider trampolineSubModelProvider;

    public void Init(TrampolineType type, TrampolineSize size, LevelDB levelDB, bool isOnGround, Transform actionObject, float groundPosition)
    {
        if (isOnGround)
        {
            onGroundSubModel.gameObject.SetActive(true);
            inAirSubModel.gameObject.SetActive(false);

            // The provider has to be set before AlignWithActionObject, which reads its pivot.
            trampolineSubModelProvider = onGroundSubModel;
            AlignWithActionObject(actionObject);
            // The ground variant also moves the action object itself; that happens after
            // alignment, so it is not applied to this model here.
            onGroundSubModel.Init(type, size, levelDB, actionObject, groundPosition);
        }
        else
        {
            inAirSubModel.gameObject.SetActive(true);
            onGroundSubModel.gameObject.SetActive(false);

            trampolineSubModelProvider = inAirSubModel;
            AlignWithActionObject(actionObject);
            inAirSubModel.Init(type, size, levelDB, groundPosition);
        }

        // Runs after the variant's Init, because only then has that variant chosen the size object
        // whose skeleton is returned.
        physic.Init(GetSkeletonAnimation(), groundPosition);
    }    

    public Spine.Unity.SkeletonAnimation GetSkeletonAnimation()
    {
        return trampolineSubModelProvider.GetSkeletonAnimation();
    }

    public void OnPlayerCrash()
    {
        physic.OnPlayerCrash();
    }

    /// <summary>
    /// Moves the model so the variant's pivot lands on the action object's position: a model at (0,
    /// 0) with its pivot at (0, 0.5) and the action object at (3, 2) ends at (3, 1.5).
    /// </summary>
    private void AlignWithActionObject(Transform actionObject)
    {
        transform.position = actionObject.position - (trampolineSubModelProvider.GetPivot().position - transform.position);
    }
}
