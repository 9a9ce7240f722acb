/*
 * Handles the geometry of an ejector. Its top is the straight line through the model's left and
 * right point transforms, and the player's path is the straight line through its position along
 * its velocity. WillHitEjector intersects these two lines and checks that the crossing x lies
 * between the points. HasCrossedEjector detects the frame in which a point moves from above the
 * top line to on or below it. Init must run first, because it fetches the model and both point
 * transforms.
 */
using UnityEngine;
using Spine.Unity;
using static CommonExtensions;

public class EjectorActionObject : ActionObject {

    /// <summary>
    /// Slope-intercept form: a is the slope and b is the y at x = 0.
    /// </summary>
    private class LineParameters {
        //y = ax + b
        public float a;
        public float b;
    }

    private Transform leftPointTransform;
    private Transform rightPointTransform;

    private EjectorActionObjectModel ejectorModel;
    public SkeletonAnimation SkeletonAnimation { get { return ejectorModel.SkeletonAnimation; } }


    public void Init(ActionObjectsDB actionObjectsDB, LevelDB levelDB, float animationLength, float groundPosition) {
        base.Init(actionObjectsDB, levelDB, groundPosition);
        ejectorModel = model.GetComponent<EjectorActionObjectModel>();
        ejectorModel.Init(this.transform, animationLength, groundPosition);
        leftPointTransform = ejectorModel.GetLeftPoint();
        rightPointTransform = ejectorModel.GetRightPoint();
    }

    public Vector2 GetAnimEndPosition() {
        return ejectorModel.GetAnimEndPoint();
    }


    /// <summary>
    /// Compares only x against this object's own transform; height is ignored.
    /// </summary>
    public bool HasCrossedJumpPoint(Vector3 position) {
        Vector3 actionObjectPosition = this.transform.position;
        return position.x >= actionObjectPosition.x;
    }

    public bool WillHitEjector(Vector3 position, Vector3 velocity) {
        Vector2 ballPositionOnTopOfTrampoline = GetPositionOnTopOfEjector(position, velocity);
        // Both ends are inclusive, so hitting exactly on the left or right point counts as a hit.
        bool ret = ballPositionOnTopOfTrampoline.x >= leftPointTransform.position.x && ballPositionOnTopOfTrampoline.x <= rightPointTransform.position.x;
        return ret;
    }

    public bool HasCrossedEjector(Vector3 position, Vector3 lastFramePosition) {
        // This is true only on the one frame where the previous position was strictly above the
        // top line and the current one is on or below it.
        return !IsPointBelow(lastFramePosition) && IsPointBelow(position);
    }




    public Vector2 GetPositionOnTopOfEjector(Vector2 playerPosition, Vector2 playerVelocity) {
        Vector2 leftPoint = leftPointTransform.position;
        Vector2 rightPoint = rightPointTransform.position;
        LineParameters playerDirLine = GetLineParametersWithDirection(playerPosition, playerVelocity);
        LineParameters ejectorTopLine = GetLineParametersWithPoints(leftPoint, rightPoint);
        float a1 = playerDirLine.a;
        float b1 = playerDirLine.b;
        float a2 = ejectorTopLine.a;
        float b2 = ejectorTopLine.b;
        // Solves a1·x + b1 = a2·x + b2. For example, a path with slope -1 through (0,4) gives
        // a1=-1 and b1=4; a flat top at y=1 gives a2=0 and b2=1. Then x = (1-4)/(-1-0) = 3 and y =
        // 1.
        float x = (b2 - b1) / (a1 - a2);
        float y = a2 * x + b2;
        return new Vector2(x, y);
    }

    /// <summary>
    /// Factor 0 gives the left point and 1 the right; Vector2.Lerp clamps the factor to that range.
    /// </summary>
    public Vector2 GetPositionOnTopWithFactor(float factor) {
        return Vector2.Lerp(leftPointTransform.position, rightPointTransform.position, factor);
    }

    public void OnJump() {
        RunJumpAnimation();
    }


    public override void OnPlayerCrash() {
        ejectorModel.OnPlayerCrash();
    }

    protected override ActionObjectType GetActionObjectType() {
        return ActionObjectType.Ejector;
    }

    private void RunJumpAnimation() {
        SkeletonAnimation.AnimationState.SetAnimation(0, "Jump-Middle", false);
    }


    private bool IsPointBelow(Vector2 point) {
        LineParameters lineParameters = GetLineParametersWithPoints(leftPointTransform.position, rightPointTransform.position);
        float a = lineParameters.a;
        float b = lineParameters.b;
        // Y is the top line's height at the point's x; a point exactly on the line counts as
        // below.
        float Y = a * point.x + b;
        return point.y <= Y;
    }

    private LineParameters GetLineParametersWithDirection(Vector3 position, Vector3 direction) {
        LineParameters lineParameters = new LineParameters();
        // The slope is the direction's rise over run, so the line keeps the velocity's angle.
        lineParameters.a = direction.y / direction.x;
        lineParameters.b = position.y - lineParameters.a * position.x;
        return lineParameters;
    }


    private LineParameters GetLineParametersWithPoints(Vector2 firstPoint, Vector2 secondPoint) {
        LineParameters lineParameters = new LineParameters();
        lineParameters.a = (secondPoint.y - firstPoint.y) / (secondPoint.x - firstPoint.x);
        lineParameters.b = firstPoint.y - lineParameters.a * firstPoint.x;
        return lineParameters;
    }
}
