/*
 * A trampoline in a section that predicts where a falling object will cross its top and whether it
 * will land on it, and plays a left, middle or right jump animation depending on where the player
 * lands. On Init it checks whether it sits at y ≈ 0, resets its scale and passes that ground or
 * air choice, along with its type and size, to its TrampolineActionObjectModel. Its hit width
 * comes from the serialized size: radius 0.65, 1 or 1.5, with the inner 30% counted as a perfect
 * landing.
 */
using UnityEngine;

public class TrampolineActionObject : ActionObject
{
    [SerializeField]
    private TrampolineType trampolineType;
    [SerializeField]
    private TrampolineSize trampolineSize;

    private TrampolineActionObjectModel trampolineModel;
    private float stretchingPhase;

    public override void Init(ActionObjectsDB actionObjectsDB, LevelDB levelDB, float groundPosition)
    {
        base.Init(actionObjectsDB, levelDB, groundPosition);

        // The ground check uses the position before the model's Init, which can move this
        // transform.
        var isOnGround = Mathf.Approximately(transform.position.y, 0);

        transform.localScale = Vector3.one;

        trampolineModel = model.GetComponent<TrampolineActionObjectModel>();
        trampolineModel.Init(trampolineType, trampolineSize, levelDB, isOnGround, transform, groundPosition);
    }

    /// <summary>
    /// Hits only when the object is still above the trampoline and its predicted crossing x lies
    /// strictly inside the radius; with a Medium trampoline at x = 0, a crossing at x = 0.9 hits
    /// and one at x = 1 does not.
    /// </summary>
    public bool WillHitActionObject(Vector3 fallingObjectPosition, Vector3 fallingObjectVelocity)
    {
        var positionOnTopOfRect = GetPositionOnTopOfActionObject(fallingObjectPosition, fallingObjectVelocity);
        if (fallingObjectPosition.y > transform.position.y && Contain(positionOnTopOfRect.x, fallingObjectPosition, fallingObjectVelocity))
        {
            return true;
        }
        return false;
    }

    public bool Contain(float xAxisPosition, Vector3 fallingObjectPosition, Vector3 fallingObjectVelocity)
    {
        var visualPosition = transform.position;
        float time = GetCrossTime(fallingObjectPosition, fallingObjectVelocity);

        visualPosition = transform.position;

        return xAxisPosition > (visualPosition.x - GetRadius()) && xAxisPosition < (visualPosition.x + GetRadius());
    }

    /// <summary>
    /// Projects along a straight line: time is the height above the trampoline divided by the
    /// vertical speed, and x moves by time times the horizontal speed. For example, from (0, 5)
    /// with velocity (2, -4) over a trampoline at y 1, the time is 1 and the crossing point is (2,
    /// 1). The result's y is always the trampoline's y.
    /// </summary>
    public Vector2 GetPositionOnTopOfActionObject(Vector3 fallingObjectPosition, Vector3 fallingObjectVelocity)
    {
        var visualPosition = transform.position;
        float time = GetCrossTime(fallingObjectPosition, fallingObjectVelocity);
        float xAxis = 0;
        time = (fallingObjectPosition.y - visualPosition.y) / Mathf.Abs(fallingObjectVelocity.y);
        xAxis = time * fallingObjectVelocity.x;
        return new Vector2(fallingObjectPosition.x + xAxis, visualPosition.y);
    }

    public bool IsPerfectJump(Vector2 positionOnTopOfActionObject)
    {
        return positionOnTopOfActionObject.x > transform.position.x - GetPerfectRadius() && positionOnTopOfActionObject.x < transform.position.x + GetPerfectRadius();
    }

    public TrampolineType GetTrampolineType()
    {
        return trampolineType;
    }

    /// <summary>
    /// True once the object is at or below the trampoline's height and its y dropped since the last
    /// position, meaning it is moving down.
    /// </summary>
    public bool HasCrossedYAxis(Vector3 position, Vector3 lastPosition)
    {
        var visualPosition = transform.position;
        if (position.y <= visualPosition.y && position.y - lastPosition.y < 0f)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// xDiff is positive when the player is left of the trampoline; for a Medium trampoline the
    /// perfect radius is 0.3, so a player 0.5 to the left plays "Jump-Left" and one within 0.3
    /// either way plays "Jump-Middle".
    /// </summary>
    public void OnJump(Vector3 position)
    {
        var playerXPosition = position.x;
        var visualPosition = transform.position;
        var trampolineXPosition = visualPosition.x;

        var xDiff = trampolineXPosition - playerXPosition;
        if (xDiff > GetPerfectRadius())
        {
            trampolineModel.GetSkeletonAnimation().state.SetAnimation(0, "Jump-Left", false);
        }
        else if (xDiff < -GetPerfectRadius())
        {
            trampolineModel.GetSkeletonAnimation().state.SetAnimation(0, "Jump-Right", false);
        }
        else
        {
            trampolineModel.GetSkeletonAnimation().state.SetAnimation(0, "Jump-Middle", false);
        }
    }

    public override void OnParentSectionEnter()
    { }

    public override void OnPlayerCrash()
    {
        trampolineModel.OnPlayerCrash();
    }

    private float GetCrossTime(Vector3 fallingObjectPosition, Vector3 fallingObjectVelocity)
    {
        return (fallingObjectPosition.y - transform.position.y) / Mathf.Abs(fallingObjectVelocity.y);
    }

    /// <summary>
    /// Half-width used for hit and landing checks; a size not listed here gives 0, so nothing can
    /// land on it.
    /// </summary>
    private float GetRadius()
    {
        switch (trampolineSize)
        {
            case TrampolineSize.Small:
                return 0.65f;
            case TrampolineSize.Medium:
                return 1f;
            case TrampolineSize.Big:
                return 1.5f;
        }
        return 0;
    }

    private float GetPerfectRadius()
    {
        return GetRadius() * 0.3f;
    }

    protected override ActionObjectType GetActionObjectType()
    {
        return ActionObjectType.Trampoline;
    }
}
