/*
 * Visual variant for a trampoline standing on the ground. Init turns on only the child object for
 * the requested size, then lifts the trampoline's action object by the gap between its pivot and
 * zero point and shifts it by the ground height. The selected size entry provides the skeleton
 * animation for jump animations, and the pivot is what the model aligns to.
 */
using System;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class TrampolineActionObjectOnGroundSubModel : MonoBehaviour, TrampolineSubModelProvider
{
    [SerializeField]
    [Tooltip("This point will be attracted to 0 on Y axis")]
    private Transform zeroPoint;
    [SerializeField]
    private Transform pivot;
    [SerializeField]
    private List<TrampolineOnGroundSizeObject> sizeObjects;

    private TrampolineOnGroundSizeObject selectedSizeObject;

    public void Init(TrampolineType type, TrampolineSize size, LevelDB levelDB, Transform actionObject, float groundPosition)
    {
        // Size selection comes first, so the offset below is measured with the chosen size
        // visible.
        SetSizeModel(size);

        // The lift is pivot y minus zero point y; with the pivot at 0.8 and the zero point at 0.2,
        // an action object at y 0 rises to 0.6, and a ground height of -2 then brings it to -1.4.
        actionObject.position += Vector3.up * GetTrampolineSizeOffset();
        actionObject.position = actionObject.position.ChangeY(actionObject.position.y + groundPosition);
        ChangeSprites(levelDB);
    }

    private void ChangeSprites(LevelDB levelDB)
    {        
    }    

    public SkeletonAnimation GetSkeletonAnimation()
    {
        return selectedSizeObject.trampolineAnimation;
    }

    public Transform GetPivot()
    {
        return pivot;
    }

    private float GetTrampolineSizeOffset()
    {
        return pivot.position.y - zeroPoint.position.y;
    }

    private void SetSizeModel(TrampolineSize size)
    {
        // Same selection as the in-air variant: find the match, hide every size, and show the
        // match again.
        selectedSizeObject = sizeObjects.Find(x => x.size == size);

        foreach (var sizeObject in sizeObjects)
        {
            sizeObject.gameObject.SetActive(false);
        }

        selectedSizeObject.gameObject.SetActive(true);
    }
}

/// <summary>
/// Inspector data for one on-ground size: the object to show and its animation.
/// </summary>
[Serializable]
public class TrampolineOnGroundSizeObject
{
    public TrampolineSize size;
    public GameObject gameObject;
    public SkeletonAnimation trampolineAnimation;
}
