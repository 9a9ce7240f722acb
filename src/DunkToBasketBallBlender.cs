/*
 * Moves the physical ball from the player's dunk animation into the basket's ball animation, then
 * hands it back to physics. BlendToBone records where the player's ball bone is and queues the
 * basket ball animation frozen at time scale zero. It also shows the rigidbody ball and hides the
 * animated one. While blending, each Update makes the ball follow the player bone's height and
 * interpolates its x toward the basket bone. Once the bone reaches the basket height, both basket
 * animations play and the ball is pinned to the basket bone every frame. When the ball animation
 * completes, the ball gets a launch velocity chosen by dunk quality and its collider turns back
 * on.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;

public class DunkToBasketBallBlender : MonoBehaviour {

    private const string BALL_ANIMATION_END_EVENT_NAME = "OnBallAnimationEnded";
    private bool blending = false;
    private bool followBallBone = false;
    private Rigidbody2D ball;
    private Vector2 startBlendingPosition;
    private Vector2 endBlendingPosition;
    private Vector2 lastPosition;
    private Bone playerBallBone;
    private Bone basketBallBone;
    /// <summary>
    /// Recomputed on every read, so it tracks the basket ball bone as its animation moves.
    /// </summary>
    private Vector3 Basket_BallPositon {
        get { return basketBallBone.GetWorldPosition(basketSkeletons.Basket_BallSkeleton.transform); }
    }
    private SkeletonAnimation playerSkeleton;
    private BasketSkeletons basketSkeletons;

    private Dictionary<DunkQuality, string> dunkQualityToAnimationName;
    private Spine.TrackEntry ballAnimationTrackEntry;
    private DunkQuality dunkQuality;

    private Vector3 ballVelocity;


    /// <summary>
    /// Must run before BlendToBone, which needs the ball, the player skeleton and the
    /// quality-to-animation table set here.
    /// </summary>
    public void Init(Rigidbody2D ball, SkeletonAnimation playerSkeleton) {
        this.ball = ball;
        this.playerSkeleton = playerSkeleton;
        InitDunkQualityDictionary();
    }

    /// <summary>
    /// Order matters: dunkQuality and basketSkeletons must be assigned before SetupBasketAnimation,
    /// which reads both.
    /// </summary>
    public void BlendToBone(BasketSkeletons basketSkeletons, DunkQuality dunkQuality) {
        playerBallBone = playerSkeleton.skeleton.FindBone(AnimationBones.Ball);
        startBlendingPosition = playerBallBone.GetWorldPosition(playerSkeleton.transform); ;
        this.dunkQuality = dunkQuality;
        this.basketSkeletons = basketSkeletons;
        SetupBasketAnimation();
        basketBallBone = basketSkeletons.Basket_BallSkeleton.skeleton.FindBone(AnimationBones.BasketBall);
        // Starting the physical ball exactly at the player bone keeps the swap from the animated
        // ball invisible.
        ball.transform.position = startBlendingPosition;
        ShowPhysicalBall(true);
        HidePlayerAnimationBall();
        blending = true;
        followBallBone = false;
    }

    public void OnPlayerCrash() {
        blending = false;
        followBallBone = false;
        TurnPhysicallBallCollider(true);
    }

    private void Update() {
        if (blending) {
            BlendToBasket();
        } else if (followBallBone) {
            // Velocity is estimated as this frame's bone displacement divided by frame time.
            ballVelocity = (Basket_BallPositon - ball.transform.position) / Time.deltaTime;
            ball.transform.position = Basket_BallPositon;
        }
    }


    private void BlendToBasket() {
        lastPosition = ball.position;
        endBlendingPosition = Basket_BallPositon;
        Vector3 playerBallPosition = playerBallBone.GetWorldPosition(playerSkeleton.transform);
        Vector3 newPosition = Vector3.zero;
        // The vertical progress of the player bone drives the horizontal blend. For example, with
        // start y 2, end y 6 and bone y 4, time is 0.5, so x sits halfway between start x and end
        // x. InverseLerp clamps the result to 0..1.
        float time = Mathf.InverseLerp(startBlendingPosition.y, endBlendingPosition.y, playerBallPosition.y);
        newPosition = playerBallPosition;
        newPosition.x = Mathf.Lerp(startBlendingPosition.x, endBlendingPosition.x, time);
        // StartAnimation clears blending, so this branch runs only once per dunk.
        if (time >= 1f) {
            newPosition = endBlendingPosition;
            StartAnimation();
        }
        ball.transform.position = newPosition;
    }


    private void SetupBasketAnimation() {
        // Plays on track 0 without looping. With time scale 0 it stays on its first frame, so the
        // basket bone is a fixed target while blending.
        ballAnimationTrackEntry = basketSkeletons.Basket_BallSkeleton.state.SetAnimation(0, dunkQualityToAnimationName[dunkQuality], false);
        ballAnimationTrackEntry.Complete += OnBallAnimationEnd;
        ballAnimationTrackEntry.TimeScale = 0;
        // The collider stays off from here until OnBallAnimationEnd or OnPlayerCrash turns it back
        // on.
        TurnPhysicallBallCollider(false);
    }

    private void OnBallAnimationEnd(TrackEntry trackEntry) {
        blending = false;
        followBallBone = false;
        ball.transform.position = Basket_BallPositon;
        Vector2 velocity = Vector2.zero;
        // Left pushes the ball toward +x and Right toward -x, both falling at 5. Center drops
        // straight down at 20. Any other value leaves zero velocity.
        switch (dunkQuality) {
            case DunkQuality.Left:
                velocity.x = 1f;
                velocity.y = -5f;
                break;
            case DunkQuality.Right:
                velocity.x = -1f;
                velocity.y = -5f;
                break;
            case DunkQuality.Center:
                velocity.x = 0;
                velocity.y = -20f;
                break;
            default:
                break;
        }
        ball.velocity = velocity;
        TurnPhysicallBallCollider(true);
    }

    /// <summary>
    /// Unfreezes the already-queued ball track and starts the same-named animation on the basket
    /// skeleton, so both run in step.
    /// </summary>
    private void StartAnimation() {
        followBallBone = true;
        blending = false;
        ballAnimationTrackEntry.TimeScale = 1f;
        basketSkeletons.BasketSkeleton.state.SetAnimation(0, dunkQualityToAnimationName[dunkQuality], false);
        basketSkeletons.BasketSkeleton.timeScale = 1f;
    }


    private void ShowPhysicalBall(bool value) {
        ball.gameObject.SetActive(value);
    }

    private void TurnPhysicallBallCollider(bool value) {
        ball.GetComponent<Collider2D>().enabled = value;
    }

    private void HidePlayerAnimationBall() {
        playerSkeleton.skeleton.SetAttachment(AnimationBones.Ball, AnimationBones.BallBones.Empty);
    }


    private void InitDunkQualityDictionary() {
        dunkQualityToAnimationName = new Dictionary<DunkQuality, string>();
        dunkQualityToAnimationName.Add(DunkQuality.Center, "StraightDunk");
        dunkQualityToAnimationName.Add(DunkQuality.Left, "HitBasketLeft");
        dunkQualityToAnimationName.Add(DunkQuality.Right, "HitBasketRight");
    }
}
