/*
 * Switches the player's skeleton between animation and a physics ragdoll in response to player
 * state changes. Init makes a working copy of a template ragdoll component and subscribes to state
 * changes. Entering RagDoll applies the copy, hides the ball attachment and frees a separate ball
 * body at the bone's position. It then pushes the bodies with impulses chosen by the command that
 * caused the fall and adds collision listeners that play one crash sound. Remove undoes the
 * ragdoll and shows the ball attachment again; push strength comes from
 * PlayerMoveManager.GetFallVelocity, so it depends on the last run speed.
 */
using System;
using System.Reflection;
using UnityEngine;
using Spine.Unity.Modules;
using Spine.Unity;

public class RagdollController : MonoBehaviour 
{
    [SerializeField]
    private GameObject skeletonGameObject;

    [SerializeField]
    private SkeletonRagdoll2D originalRagdoll;

    [SerializeField]
    private BoneFollower ballBone;

    private SkeletonRagdoll2D ragdoll;
    private SkeletonAnimation skeleton;
    private Rigidbody2D ball;

    private PlayerMoveManager moveManager;

    /// <summary>
    /// Set when a ragdoll is applied and cleared after the first crash sound, so each Apply plays
    /// it at most once.
    /// </summary>
    private bool canPlayCrash;

    public RagdollController ()
    {
    }

    public void Init (SkeletonAnimation skeletonAnimation, PlayerMoveManager moveManager, Rigidbody2D ball)
    {
        skeleton = skeletonAnimation;
        // The template is not applied directly; each call works on a fresh copy added to the
        // skeleton object.
        ragdoll = RefreshRagdollComponent<SkeletonRagdoll2D> (originalRagdoll, skeletonGameObject);
        this.ball = ball;
        this.moveManager = moveManager;

        PlayerStateManager.OnPlayerStateChanged += OnStateChanged;

        ballBone.Init (skeleton, AnimationBones.Ball);
    }

    private void OnDestroy()
    {
        PlayerStateManager.OnPlayerStateChanged -= OnStateChanged;
    }

    public void Restart()
    {
        Remove();
    }

    public void OnCollision()
    {
        if(canPlayCrash)
        {
            SoundManager.Instance.PlayCrash();
            canPlayCrash = false;
        }
    }

    public void Refresh ()
    {       
        // Unity's Destroy takes effect at the end of the frame, so the old and the new copy exist
        // side by side until then.
        if (ragdoll != null)
            Destroy (this.ragdoll);

        ragdoll = RefreshRagdollComponent<SkeletonRagdoll2D> (originalRagdoll, skeletonGameObject);
    }

    public Transform GetRagdollTransform ()
    {
        // Returns null while the body array is null or empty.
        if (ragdoll.RigidbodyArray != null && ragdoll.RigidbodyArray.Length > 0)
        {
            return ragdoll.GetRigidbody (AnimationBones.Torso).transform;
        }
        return null;
    }

    private T RefreshRagdollComponent<T>(T original, GameObject destination) where T : Component
    {
        Type type = original.GetType();
        // Adds a component of the template's runtime type and copies its public fields by
        // reflection; private serialized fields and properties are not copied.
        Component copy = destination.AddComponent(type);
        FieldInfo[] fields = type.GetFields();

        foreach (var field in fields)
        {
            field.SetValue(copy, field.GetValue(original));
        }

        return copy as T;
    }
        
    private void OnStateChanged(PlayerState previousState, PlayerState currentState, PlayerCommand command)
    {
        if (currentState == PlayerState.RagDoll)
        {
            // An empty but non-null body array is treated as a ragdoll not yet applied, and a
            // non-empty one as applied, which is what Remove and GetRagdollTransform check for.
            if (IsRagdollAvailable())
            {
                Apply(command);
            }
            else
            {
                Debug.LogWarning("Trying apply ragdoll double!");
            }
        }
        else if (previousState == PlayerState.RagDoll)
        {
            Remove();
        }
    }

    private void Apply(PlayerCommand command)
    {
        ragdoll.Apply();
        new RagdollCustomizer(ragdoll.transform).Customize();

        SetVisibleAvatarBallBone (false);
        // The ball body is enabled at the bone's current position, so it starts where the drawn
        // ball was.
        ball.gameObject.SetActive(true);
        ball.transform.position = ballBone.GetCurrentPosition ();

        // The five cases match the five commands that lead to RagDoll in PlayerStateMachine; any
        // other command applies no extra push.
        switch (command)
        {
            case PlayerCommand.JumpDownFailed:
                AddDownForce (true);
                break;
            case PlayerCommand.DunkFailed:
                AddDownForce(false);
                AddRightHandForce();
                break;
            case PlayerCommand.DunkStartEnded:
                AddForwardForce();
                break;
            case PlayerCommand.HitGround:
                AddDownForce(false);
                break;
            case PlayerCommand.FirstJumpFailed:
                AddDownForce(false);
                break;
        }
        AttachCollisionListeners ();
        
    }

    private void AttachCollisionListeners()
    {
        canPlayCrash = true;
        // Iterating a Transform visits its direct children only; each gets a detector that reports
        // back to OnCollision.
        foreach(Transform child in skeleton.transform)
        {
           CollisionDetector detector = child.gameObject.AddComponent<CollisionDetector>();
           detector.Init(this);
        }
    }

    private void Remove()
    {
        if (ragdoll.RigidbodyArray != null && ragdoll.RigidbodyArray.Length > 0)
        {
            ragdoll.Remove();
            SetVisibleAvatarBallBone(true);
        }
    }

    private void SetVisibleAvatarBallBone (bool value)
    {
        if (value)
            skeleton.skeleton.SetAttachment (AnimationBones.Ball, AnimationBones.BallBones.Ball);
        else
            skeleton.skeleton.SetAttachment (AnimationBones.Ball, AnimationBones.BallBones.Empty);
    }

    private void AddDownForce (bool addForceToBall)
    {
        foreach (Rigidbody2D body in ragdoll.RigidbodyArray)
        {
            // Multiplying by mass makes each body's change in velocity independent of its mass;
            // with fallVelocity -10 and run speed 8, a body gets about (8, -10) times a factor
            // from 0.8 to 1.2.
            body.AddForce(moveManager.GetFallVelocity() * UnityEngine.Random.Range(0.8f, 1.2f) * body.mass, ForceMode2D.Impulse);
        }

        if (addForceToBall)
        {
            ball.AddForce(moveManager.GetFallVelocity() * UnityEngine.Random.Range(0.8f, 1.2f) * ball.mass, ForceMode2D.Impulse);
        }
    }

    private void AddRightHandForce ()
    {
        Rigidbody2D rigidbody =  ragdoll.GetRigidbody (AnimationBones.Forearm_Left);
        // The int overload of Random.Range excludes its upper bound, so the push is 50 to 109;
        // applying it 0.2 units along the body's right axis also spins the body.
        rigidbody.AddForceAtPosition (-rigidbody.transform.up * UnityEngine.Random.Range(50, 110), rigidbody.position + (Vector2)rigidbody.transform.right * 0.2f, ForceMode2D.Impulse);
        // The ball takes over the bone's velocity, multiplied by Time.timeScale.
        ball.velocity = ballBone.GetVelocity() * Time.timeScale;
    }

    private void AddForwardForce ()
    {
        Rigidbody2D rigidbody = ragdoll.GetRigidbody (AnimationBones.Torso);
        Vector2 fallVelocity = moveManager.GetFallVelocity();
        // Only 20% of the vertical fall speed is kept, so this push is mostly forward: (8, -10)
        // becomes (8, -2) before the 0.5 to 0.8 factor.
        fallVelocity.y = fallVelocity.y * 0.2f;

        foreach (Rigidbody2D body in ragdoll.RigidbodyArray)
        {
            body.AddForce (fallVelocity * UnityEngine.Random.Range(0.5f, 0.8f) * body.mass, ForceMode2D.Impulse);
        }

        ball.velocity = ballBone.GetVelocity() * Time.timeScale;
    }

    private bool IsRagdollAvailable()
    {
        return ragdoll.RigidbodyArray != null && ragdoll.RigidbodyArray.Length == 0;
    }
}
