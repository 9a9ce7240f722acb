/*
 * Turns the player's state and frame time into a new 2D position, keeping per-jump data between
 * frames. Each frame GetPosition runs a fixed chain of steps, and each step is gated by a state
 * set built once per instance. The steps are horizontal run, jump-curve velocity, fall velocity
 * with a floor, and then the dunk-start, first-jump and fall-down steps that overwrite y. The
 * SetDataFor methods must store the jump info and the start and end points before the matching
 * state is reached, since GetPosition only reads them. A subscription to the static state-change
 * event resets the jump timer on each entry to JumpUp, and Dispose removes it.
 */
using System;
using UnityEngine;

public class PlayerMoveManager : IDisposable
{
    public delegate float GetDunkFactorDelegate(Vector2 position);

    public const float DEFAULT_RUN_SPEED = 8f;

    private PlayerMoveParameters moveParameters;
    private ActionObjectsController actionObjectsController;

    /// <summary>
    /// Each set is built from two arrays that between them name the same sixteen states;
    /// GetPosition and SetRunSpeed call Contains on a set to decide whether a step runs for the
    /// current state.
    /// </summary>
    private PlayerCollectiveState shouldMoveOnXAxis = CollectiveCreatorShouldMoveOnXAxis();
    private PlayerCollectiveState shouldUseJumpVelocity = CollectiveCreatorShouldUseJumpVelocity();
    private PlayerCollectiveState shouldUseFallVelocity = CollectiveCreatorShouldUseFallVelocity();
    private PlayerCollectiveState shouldHandleDunkStart = CollectiveCreatorShouldHandleDunkStart();
    private PlayerCollectiveState shouldHandleFirstJump = CollectiveCreatorShouldHandleFirstJump();
    private PlayerCollectiveState shouldHandleFirstJumpFallDown = CollectiveCreatorShouldHandleFirstJumpFallDown();
    private PlayerCollectiveState shouldUseJumpInfoRunSpeed = CollectiveCreatorShouldUseJumpInfoRunSpeed();

    /// <summary>
    /// Last speed chosen by SetRunSpeed; it only changes while GetPosition runs a state that moves
    /// on x, so GetFallVelocity reports the speed of the most recent such frame, or 0 after
    /// Restart.
    /// </summary>
    private float runSpeed;
    /// <summary>
    /// Seconds since the player entered JumpUp, used as the input to the jump curve; it keeps
    /// growing through JumpLoop and AirTrick and is reset by OnPlayerStateChanged and Restart.
    /// </summary>
    private float useJumpVelocityTimer;
    /// <summary>
    /// Start and end points of the dunk-start arc; the x values bound the dunk factor and the y
    /// values bound the height curve.
    /// </summary>
    private Vector2 dunkStartJumpPosition;
    private Vector2 dunkStartEndPosition;
    private Vector2 firstJumpStartPosition;
    private Vector2 firstJumpEndPosition;
    private Vector2 firstJumpFallDownStartPosition;
    private Vector2 firstJumpFallDownEndPosition;
    /// <summary>
    /// Must be set by SetDataForJump before any state in the jump-velocity or jump-info speed sets
    /// is processed, as those paths and GetDunkStartDuration read its members directly.
    /// </summary>
    private TrampolineJumpVelocityFactorInfo jumpInfo;

    public PlayerMoveManager(PlayerMoveParameters moveParameters, ActionObjectsController actionObjectsController)
    {
        this.moveParameters = moveParameters;
        this.actionObjectsController = actionObjectsController;

        // The event is static, so it holds a reference to this instance and keeps calling it until
        // Dispose removes the handler.
        PlayerStateManager.OnPlayerStateChanged += OnPlayerStateChanged;
    }

    public void Dispose()
    {
        PlayerStateManager.OnPlayerStateChanged -= OnPlayerStateChanged;
    }

    /// <summary>
    /// Each step sees the result of the steps before it, so the order matters: the x move comes
    /// first so the first-jump and fall-down steps can read the new x, and the last three steps
    /// replace y outright rather than adding to it.
    /// </summary>
    public Vector2 GetPosition (
        PlayerState state, 
        Vector2 currentPosition, 
        float deltaTime)
    {
        Vector2 resultPosition = currentPosition;

        if (shouldMoveOnXAxis.Contains(state))
        {
            SetRunSpeed (state);

            // Example: at DEFAULT_RUN_SPEED of 8 and a deltaTime of 0.02 the player moves 0.16
            // units right.
            resultPosition += Vector2.right * runSpeed * deltaTime;
        }

        if (shouldUseJumpVelocity.Contains(state))
        {
            // The curve is sampled at the time spent in the jump, so its value acts as the
            // vertical speed at that moment rather than a height.
            float velocity = jumpInfo.jumpCurve.Evaluate (useJumpVelocityTimer);

            resultPosition += Vector2.up * velocity * deltaTime;
            // Advanced after sampling, so the first frame after entering JumpUp reads the curve at
            // 0.
            useJumpVelocityTimer += deltaTime;
        }

        if (shouldUseFallVelocity.Contains(state))
        {
            resultPosition += Vector2.up * moveParameters.fallVelocity * deltaTime;

            // Keeps a falling player from passing below the ground line; with fallVelocity -10, y
            // 0.1, deltaTime 0.02 and defaultYPosition 0, y would reach -0.1 and is raised to 0.
            if (resultPosition.y < moveParameters.defaultYPosition)
            {
                resultPosition.y = moveParameters.defaultYPosition;
            }
        }

        if (shouldHandleDunkStart.Contains (state))
        {
            // The factor is taken from currentPosition, the x before this frame's run step, while
            // the first-jump step below uses the moved x.
            float t = GetDunkFactor(currentPosition);

            // Example: jump at (10, 1), end at (14, 3) and x at 11 give t 0.25, so y is 1 + 2 *
            // curve(0.25).
            float newY = dunkStartJumpPosition.y + ((dunkStartEndPosition.y - dunkStartJumpPosition.y) * moveParameters.dunkStartHeightCurve.Evaluate (t));

            resultPosition = new Vector2 (resultPosition.x, newY);
        }

        if (shouldHandleFirstJump.Contains (state)) 
        {
            float firstJumpFactor = GetFirstJumpFactor (resultPosition);
            // Height is a straight line from the start y to the end y plus the curve's value as an
            // offset; with start y 0, end y 2 and factor 0.5 the y is 1 plus the curve at 0.5.
            float firstJumpY = Mathf.Lerp (firstJumpStartPosition.y, firstJumpEndPosition.y, firstJumpFactor) + moveParameters.firstJumpCurve.Evaluate (firstJumpFactor);

            resultPosition = new Vector2 (resultPosition.x, firstJumpY);
        }

        if (shouldHandleFirstJumpFallDown.Contains (state)) 
        {
            // Mathf.InverseLerp clamps to 0..1, so before the start x the y stays at the start y
            // and past the end x it stays at the end y, making the descent a straight line in x.
            float fallDownFactor = Mathf.InverseLerp (firstJumpFallDownStartPosition.x, firstJumpFallDownEndPosition.x, resultPosition.x);
            float fallDownY = Mathf.Lerp (firstJumpFallDownStartPosition.y, firstJumpFallDownEndPosition.y, fallDownFactor);

            resultPosition = new Vector2 (resultPosition.x, fallDownY);
        }

        return resultPosition;
    }

    /// <summary>
    /// Progress of x between the dunk jump and end points, clamped to 0..1 by Mathf.InverseLerp; it
    /// is the same factor GetPosition feeds to the dunk height curve.
    /// </summary>
    public float GetDunkFactor (Vector2 position)
    {
        return Mathf.InverseLerp (dunkStartJumpPosition.x, dunkStartEndPosition.x, position.x);
    }

    /// <summary>
    /// Same clamped x progress for the first jump; x at the start gives 0 and x at or beyond the
    /// end gives 1.
    /// </summary>
    public float GetFirstJumpFactor (Vector2 position)
    {
        return Mathf.InverseLerp (firstJumpStartPosition.x, firstJumpEndPosition.x, position.x);
    }

    /// <summary>
    /// Only the speed and timer are cleared; jump info and the stored start and end points stay
    /// until the next SetDataFor call.
    /// </summary>
    public void Restart ()
    {
        runSpeed = 0f;
        useJumpVelocityTimer = 0f;
    }

    public void OnNewSectionEnter ()
    {
    }

    /// <summary>
    /// Combines the last run speed on x with the configured fall velocity on y; the ragdoll code
    /// scales it into impulses.
    /// </summary>
    public Vector2 GetFallVelocity()
    {
        return new Vector2 (runSpeed, moveParameters.fallVelocity);
    }

    public void SetDataForJump (TrampolineType trampolineType)
    {
        // List.Find returns null when no entry has the type; in that case the previous jumpInfo is
        // kept and only a log line is written.
        TrampolineJumpVelocityFactorInfo info = moveParameters.trampolineJumpVelocityFactorInfos.Find (x => x.type == trampolineType);

        if (info != null) 
        {
            jumpInfo = info;
        }
        else
        {
            Debug.Log ("No jump velocity defined!");
        }
    }

    /// <summary>
    /// The Vector3 arguments are converted to Vector2 on assignment, so z is dropped; the same
    /// holds for the two setters below.
    /// </summary>
    public void SetDataForDunkStart (Vector3 jumpPosition, Vector3 dunkEndPosition)
    {
        dunkStartJumpPosition = jumpPosition;
        dunkStartEndPosition = dunkEndPosition;
    }

    public void SetDataForFirstJump (Vector3 jumpPosition, Vector3 animEndPosition)
    {
        firstJumpStartPosition = jumpPosition;
        firstJumpEndPosition = animEndPosition;
    }

    public void SetDataForFirstJumpFallDown(Vector3 fallDownPosition, Vector3 ejectorPositionToLand)
    {
        firstJumpFallDownStartPosition = fallDownPosition;
        firstJumpFallDownEndPosition = ejectorPositionToLand;
    }

    /// <summary>
    /// Time to cover the dunk-start distance at the jump-info run speed, e.g. 4 units of x at speed
    /// 8 takes 0.5 seconds.
    /// </summary>
    public float GetDunkStartDuration ()
    {
        // A speed near zero would divide by zero, so that case logs an error and returns 1 second
        // instead.
        if (!Mathf.Approximately (jumpInfo.runSpeed, 0))
        {
            return (dunkStartEndPosition.x - dunkStartJumpPosition.x) / jumpInfo.runSpeed;
        }
        else
        {
            Debug.LogError ("PlayerMoveManager. GetDunkStartDuration - Velocity 0");
            return 1f;
        }
    }
        
    /// <summary>
    /// The state machine enters JumpUp from FirstJump, FirstJumpFallDown and JumpDown, so each
    /// bounce restarts the jump curve from time 0.
    /// </summary>
    public void OnPlayerStateChanged (PlayerState previousState, PlayerState currentState, PlayerCommand command)
    {
        if (currentState == PlayerState.JumpUp) 
        {
            SetDefaultJumpVelocityTimer ();
        }
    }
        
    private void SetDefaultJumpVelocityTimer ()
    {
        useJumpVelocityTimer = 0;
    }

    /// <summary>
    /// Jump and dunk states take the speed from the current trampoline's jump info; every other
    /// moving state uses DEFAULT_RUN_SPEED.
    /// </summary>
    private void SetRunSpeed (PlayerState state)
    {
        if (shouldUseJumpInfoRunSpeed.Contains (state))
        {
            runSpeed = jumpInfo.runSpeed;
        }
        else
        {
            runSpeed = DEFAULT_RUN_SPEED;
        }
    }

    /// <summary>
    /// Thirteen moving states; Idle, RagDoll and None leave x unchanged.
    /// </summary>
    private static PlayerCollectiveState CollectiveCreatorShouldMoveOnXAxis ()
    {
        return new PlayerCollectiveState 
            (
                new PlayerState[] { 
                    PlayerState.RunBeforeTrick, 
                    PlayerState.RunTrick, 
                    PlayerState.RunAfterTrick,
                    PlayerState.FirstJump,
                    PlayerState.FirstJumpFallDown,
                    PlayerState.JumpUp,
                    PlayerState.JumpLoop,
                    PlayerState.AirTrick,
                    PlayerState.JumpDown,
                    PlayerState.DunkStart,
                    PlayerState.DunkFinish,
                    PlayerState.DunkLanding,
                    PlayerState.Landing
                },
                new PlayerState[] {
                    PlayerState.Idle,
                    PlayerState.RagDoll,
                    PlayerState.None
                }
            );
    }

    /// <summary>
    /// Only the rising part of a jump, JumpUp, JumpLoop and AirTrick, reads the jump curve.
    /// </summary>
    private static PlayerCollectiveState CollectiveCreatorShouldUseJumpVelocity()
    {
        return new PlayerCollectiveState 
            (
                new PlayerState[] { 
                    PlayerState.JumpUp,
                    PlayerState.JumpLoop,
                    PlayerState.AirTrick,
                },
                new PlayerState[] {
                    PlayerState.Idle,
                    PlayerState.RunBeforeTrick, 
                    PlayerState.RunTrick, 
                    PlayerState.RunAfterTrick,
                    PlayerState.FirstJump,
                    PlayerState.FirstJumpFallDown,
                    PlayerState.JumpDown,
                    PlayerState.DunkStart,
                    PlayerState.DunkFinish,
                    PlayerState.DunkLanding,
                    PlayerState.Landing,
                    PlayerState.RagDoll,
                    PlayerState.None
                }
            );
    }

    /// <summary>
    /// Falling and landing states add fallVelocity each frame and are held at the ground floor.
    /// </summary>
    private static PlayerCollectiveState CollectiveCreatorShouldUseFallVelocity()
    {
        return new PlayerCollectiveState 
            (
                new PlayerState[] { 
                    PlayerState.JumpDown,
                    PlayerState.DunkFinish,
                    PlayerState.DunkLanding,
                    PlayerState.Landing
                },
                new PlayerState[] { 
                    PlayerState.Idle,
                    PlayerState.RunBeforeTrick, 
                    PlayerState.RunTrick, 
                    PlayerState.RunAfterTrick,
                    PlayerState.FirstJump,
                    PlayerState.FirstJumpFallDown,
                    PlayerState.JumpUp,
                    PlayerState.JumpLoop,
                    PlayerState.AirTrick,
                    PlayerState.DunkStart,
                    PlayerState.RagDoll,
                    PlayerState.None
                }
            );
    }

    /// <summary>
    /// DunkStart, FirstJump and FirstJumpFallDown each get a single-state set for their own y
    /// override.
    /// </summary>
    private static PlayerCollectiveState CollectiveCreatorShouldHandleDunkStart()
    {
        return new PlayerCollectiveState
            (
                new PlayerState[] {
                    PlayerState.DunkStart
                },
                new PlayerState[] {
                    PlayerState.Idle,
                    PlayerState.RunBeforeTrick,
                    PlayerState.RunTrick,
                    PlayerState.RunAfterTrick,
                    PlayerState.FirstJump,
                    PlayerState.FirstJumpFallDown,
                    PlayerState.JumpUp,
                    PlayerState.JumpLoop,
                    PlayerState.AirTrick,
                    PlayerState.JumpDown,
                    PlayerState.DunkFinish,
                    PlayerState.DunkLanding,
                    PlayerState.Landing,
                    PlayerState.RagDoll,
                    PlayerState.None
                }
            );
    }

    private static PlayerCollectiveState CollectiveCreatorShouldHandleFirstJump()
    {
        return new PlayerCollectiveState
        (
            new PlayerState[] {
                PlayerState.FirstJump
            },
            new PlayerState[] {            
                PlayerState.Idle,
                PlayerState.RunBeforeTrick,
                PlayerState.RunTrick,
                PlayerState.RunAfterTrick,
                PlayerState.FirstJumpFallDown,
                PlayerState.JumpUp,
                PlayerState.JumpLoop,
                PlayerState.AirTrick,
                PlayerState.JumpDown,
                PlayerState.DunkStart,
                PlayerState.DunkFinish,
                PlayerState.DunkLanding,
                PlayerState.Landing,
                PlayerState.RagDoll,
                PlayerState.None
            }
        );
    }

    private static PlayerCollectiveState CollectiveCreatorShouldHandleFirstJumpFallDown()
    {
        return new PlayerCollectiveState
        (
            new PlayerState[] {
                PlayerState.FirstJumpFallDown
            },
            new PlayerState[] {
                PlayerState.Idle,
                PlayerState.RunBeforeTrick,
                PlayerState.RunTrick,
                PlayerState.RunAfterTrick,
                PlayerState.FirstJump,
                PlayerState.JumpUp,
                PlayerState.JumpLoop,
                PlayerState.AirTrick,
                PlayerState.JumpDown,
                PlayerState.DunkStart,
                PlayerState.DunkFinish,
                PlayerState.DunkLanding,
                PlayerState.Landing,
                PlayerState.RagDoll,
                PlayerState.None
            }
        );
    }

    /// <summary>
    /// Landing is left out, so it runs at DEFAULT_RUN_SPEED even though it follows the dunk states.
    /// </summary>
    private static PlayerCollectiveState CollectiveCreatorShouldUseJumpInfoRunSpeed()
    {
        return new PlayerCollectiveState 
            (
                new PlayerState[] { 
                    PlayerState.JumpUp,
                    PlayerState.JumpLoop,
                    PlayerState.AirTrick,
                    PlayerState.JumpDown,
                    PlayerState.DunkStart,
                    PlayerState.DunkFinish,
                    PlayerState.DunkLanding
                },
                new PlayerState[] {
                    PlayerState.Idle,
                    PlayerState.RunBeforeTrick, 
                    PlayerState.RunTrick, 
                    PlayerState.RunAfterTrick,
                    PlayerState.FirstJump,
                    PlayerState.FirstJumpFallDown,
                    PlayerState.Landing,
                    PlayerState.RagDoll,
                    PlayerState.None
                }
            );
    }
}
