/*
 * Visual part of a basket that exposes its two Spine skeletons and an animation end point. Init
 * first moves the model so its pivot sits on the action object. It then places the base at world y
 * 0 and stretches the middle sprite vertically to match its height.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class BasketActionObjectModel : MonoBehaviour, BasketSkeletons 
{
    [SerializeField]
    private Transform pivot;

    [SerializeField]
    private SkeletonAnimation basketSkeletonAnimation;
    [SerializeField]
    private SkeletonAnimation basket_ballSkeletonAnimation;

    [SerializeField]
    private SpriteRenderer basketMidRenderer;
    [SerializeField]
    private SpriteRenderer basketBotRenderer;

    [SerializeField]
    private Transform animEndPoint;
    [SerializeField]
    private Transform basketBase;

    [SerializeField]
    private SpriteRenderer coffinRenderer;
    [SerializeField]
    private SpriteRenderer outlineRenderer;
    [SerializeField]
    private SpriteRenderer outs;
    [SerializeField]
    private Material basketMaterial;

    public SkeletonAnimation BasketSkeleton
    {
        get { return basketSkeletonAnimation; }
    }

    public SkeletonAnimation Basket_BallSkeleton
    {
        get { return basket_ballSkeletonAnimation; }
    }

    public void Init(Transform actionobject, LevelDB levelDB)
    {
        AlignWithActionObject(actionobject);
        AdjustVisualHeight();
    }

    public Vector2 GetAnimEndPosition()
    {
        return animEndPoint.position;
    }

    private void AlignWithActionObject(Transform actionObject)
    {
        // Subtracts the pivot's offset from the root, so the pivot, not the root, ends at the
        // action object's position.
        transform.position = actionObject.position - (pivot.position - transform.position);
    }

    private void AdjustVisualHeight()
    {
        basketBase.position = basketBase.position.ChangeY(0f);
        // The new vertical scale is the middle sprite's world y divided by its current rendered
        // height, minus 0.1. With the sprite at y 3 and bounds height 1, the scale becomes 2.9.
        float adjuster = basketMidRenderer.bounds.size.y;
        basketMidRenderer.transform.localScale = basketMidRenderer.transform.localScale.ChangeY(basketMidRenderer.transform.position.y / adjuster - 0.1f);
    }
}
