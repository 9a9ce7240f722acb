/*
 * Visual variant for a trampoline standing above the ground. Init turns on only the child object
 * set up for the requested size, then stretches that size's middle box sprite so the support
 * reaches down to the ground height. The selected size entry also provides the skeleton animation
 * used for the trampoline's jump animations.
 */
using System;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class TrampolineActionObjectInAirSubModel : MonoBehaviour, TrampolineSubModelProvider
{
    [SerializeField]
    private Transform pivot;
    /// <summary>
    /// One entry per trampoline size, set in the inspector; SetSizeModel picks the entry whose size
    /// matches.
    /// </summary>
    [SerializeField]
    private List<TrampolineInAirSizeObject> sizeObjects;
    [SerializeField]
    private List<SpriteRenderer> boxes;

    private TrampolineInAirSizeObject selectedSizeObject;

    private const float VISUAL_Y_ZERO_OFFSET = 0;

    public void Init(TrampolineType type, TrampolineSize size, LevelDB levelDB, float groundPosition)
    {
        SetSizeModel(size);
        AdjustVisualHeight(groundPosition);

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

    private void SetSizeModel(TrampolineSize size)
    {
        // The match is found first, then every size object is hidden and only the match is shown
        // again, so exactly one size remains visible.
        selectedSizeObject = sizeObjects.Find(x => x.size == size);

        foreach (var sizeObject in sizeObjects)
        {
            sizeObject.gameObject.SetActive(false);
        }

        selectedSizeObject.gameObject.SetActive(true);
    }

    private void AdjustVisualHeight(float groundPosition)
    {
        // Sizes without a middle box renderer skip the height adjustment entirely.
        if (selectedSizeObject.boxMidRenderer != null)
        {            
            // The bottom box is moved to the ground height before the middle box's stretch is
            // measured.
            selectedSizeObject.boxBotRenderer.transform.position = selectedSizeObject.boxBotRenderer.transform.position.ChangeY(groundPosition);

            var boxMidRendererHeight = selectedSizeObject.boxMidRenderer.bounds.size.y;
            // The vertical scale is the distance from the middle box down to the ground, measured
            // in rendered box heights, minus 0.7; a box at y 3 above ground 0 with a rendered
            // height of 1 gets a scale of 2.3.
            var midHeight = (selectedSizeObject.boxMidRenderer.transform.position.y - groundPosition) / boxMidRendererHeight - 0.7f;
            selectedSizeObject.boxMidRenderer.transform.localScale = selectedSizeObject.boxMidRenderer.transform.localScale.ChangeY(midHeight);
        }
    }
}

/// <summary>
/// Inspector data for one in-air size: the object to show, its animation and its box renderers; the
/// box renderers can be left empty.
/// </summary>
[Serializable]
public class TrampolineInAirSizeObject
{
    public TrampolineSize size;
    public GameObject gameObject;
    public SkeletonAnimation trampolineAnimation;
    public SpriteRenderer boxMidRenderer;
    public SpriteRenderer boxBotRenderer;
}
