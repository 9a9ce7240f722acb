/*
 * Basket action object that aligns its visual model in Init and plays the "BasketHit" animation
 * when a dunk ends in a ragdoll. It also provides the geometry that decides whether a falling
 * point lands in the basket and how centrally. It subscribes to player state changes in Init and
 * unsubscribes in OnDestroy.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class BasketActionObject : ActionObject
{
    private const float RADIUS = 0.5f;
    private const float PERFECT_RADIUS = 0.1f;

    private BasketActionObjectModel basketModel;

    public BasketSkeletons BasketSkeletons
    {
        get { return basketModel; }
    }

    public override void Init(ActionObjectsDB actionObjectsDB, LevelDB levelDB, float groundPosition)
    {
        base.Init(actionObjectsDB, levelDB, groundPosition);
        basketModel = model.GetComponent<BasketActionObjectModel>();
        basketModel.Init(transform, levelDB);
        PlayerStateManager.OnPlayerStateChanged += OnStateChanged;
    }

    private void OnDestroy()
    {
        PlayerStateManager.OnPlayerStateChanged -= OnStateChanged;
    }

    private void OnStateChanged(PlayerState previousState, PlayerState currentState, PlayerCommand command)
    {
        // Reacts only to entering RagDoll through the DunkStartEnded command; the animation plays
        // once on track 0.
        if (currentState == PlayerState.RagDoll && command == PlayerCommand.DunkStartEnded)
        {
            basketModel.BasketSkeleton.state.SetAnimation(0, "BasketHit", false);
        }
    }

    public Vector2 GetAnimEndPosition()
    {
        return basketModel.GetAnimEndPosition();
    }

    /// <summary>
    /// Open interval of half-width 0.5 around Position.x. With x = 2, inputs strictly between 1.5
    /// and 2.5 count as contained.
    /// </summary>
    public bool Contain(float xAxisPosition)
    {
        return xAxisPosition > Position.x - RADIUS && xAxisPosition < Position.x + RADIUS;
    }

    public bool WillHitActionObject(Vector3 position, Vector3 velocity)
    {
        Vector2 positionOnTopOfActionObject = GetPositionOnTopOfActionObject(position, velocity);
        return position.y > transform.position.y && Contain(positionOnTopOfActionObject.x);
    }

    /// <summary>
    /// Projects along the velocity direction down to this object's height: deltaX is the height
    /// above it divided by |velocity.y|, times velocity.x. For position (0, 3), basket y 1 and
    /// velocity (2, -4), deltaX = 2 / 4 × 2 = 1, giving (1, 1).
    /// </summary>
    public Vector2 GetPositionOnTopOfActionObject(Vector3 position, Vector3 velocity)
    {
        Vector3 actionObjectPosition = transform.position;
        float deltaX = ((position.y - actionObjectPosition.y) / Mathf.Abs(velocity.y)) * velocity.x;
        return new Vector2(position.x + deltaX, actionObjectPosition.y);
    }

    /// <summary>
    /// Center means strictly within 0.1 of Position.x, and Left means below x − 0.1. Everything
    /// else is Right. With x = 2, an input of 2.05 is Center, 1.8 is Left and 2.3 is Right.
    /// </summary>
    public DunkQuality GetContainingQaulity(float xAxisPosition)
    {
        if (xAxisPosition > Position.x - PERFECT_RADIUS)
        {
            if (xAxisPosition < Position.x + PERFECT_RADIUS)
            {
                return DunkQuality.Center;
            }
        }

        if (xAxisPosition < Position.x - PERFECT_RADIUS)
        {
            return DunkQuality.Left;
        }
        return DunkQuality.Right;
    }

    /// <summary>
    /// Projects from this basket's transform but tests containment against the basket passed in. It
    /// throws when the ball is not above that basket or the projected x lies outside its radius.
    /// </summary>
    public DunkQuality GetDunkQuality(BasketActionObject actionObject, Vector2 ballBonePosition, Vector2 fallVelocity)
    {
        Vector2 positionOnTopOfActionObject = GetPositionOnTopOfActionObject(ballBonePosition, fallVelocity);
        if (ballBonePosition.y > actionObject.Position.y && actionObject.Contain(positionOnTopOfActionObject.x))
        {
            return actionObject.GetContainingQaulity(positionOnTopOfActionObject.x);
        }

        throw new System.Exception("Action object dont contain falling object! ");
    }

    protected override ActionObjectType GetActionObjectType()
    {
        return ActionObjectType.Basket;
    }
}
