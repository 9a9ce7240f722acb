/*
 * Drives the player through a run, an ejector launch, trampoline bounces and basket dunks by
 * pairing a state machine with a movement calculator. Each FixedUpdate asks PlayerMoveManager for
 * the next position in the current state, lets PositionApprover adjust it, then tests it against
 * the ejector, trampoline, ground and landing height. A match snaps the position and sends a
 * PlayerCommand to PlayerStateManager. Taps arriving through PlayerInputListener are routed by
 * state to a jump-down or dunk decision. Action objects are consumed in order through
 * ActionObjectsController, and Init must run before any other member because it builds the
 * managers and ends by calling Restart.
 */
using UnityEngine;
using System;

public class PlayerController : MonoBehaviour, PlayerInputListener
{

  #region Events
  /// <summary>
  /// Each static event starts with an empty delegate, so it can be invoked with no subscriber.
  /// OnJumpFromEjector fires after the bounce on the ejector top, OnJumpFromTrampoline after each
  /// trampoline contact, and OnDunk after each dunk tap, carrying true when the ball was judged to
  /// hit the basket.
  /// </summary>
  public static Action OnJumpFromEjector = delegate { };
  public static Action OnJumpFromTrampoline = delegate { };
  public static Action<bool> OnDunk = delegate { };
  #endregion

  [SerializeField] private PlayerMoveParameters moveParameters;
  [SerializeField] private Rigidbody2D ball;
  [SerializeField] private TrickSelector trickSelector;
  [SerializeField] private PlayerCharacterSkin playerCharacterSkin;
  [Header("References")]
  [SerializeField] private PlayerAnimationController animationController;
  [SerializeField] private PlayerShadow playerShadow;

  /// <summary>
  /// Created in Init; almost every other member goes through these, so nothing may be called before
  /// Init.
  /// </summary>
  private PlayerStateManager stateManager;
  private PlayerMoveManager moveManager;
  private PlayerCrash playerCrash;
  private PlayerTransform visualObjectTransform;

  /// <summary>
  /// Captured in Init and restored by Restart; OnContinue reuses only the start height and
  /// rotation.
  /// </summary>
  private Vector3 startPosition;
  private Quaternion startRotation;

  private ActionObjectsController actionObjectsController;
  private CoinSpawner coinSpawner;
  private DunkMessageSpawner dunkMessageSpawner;
  private SessionInfo sessionInfo;

  private PositionApprover positionApprover;


  /// <summary>
  /// Height that dunk landings are clamped to; ground hits clamp to y 0 instead.
  /// </summary>
  private const float LAND_HEIGHT = 1f;

  #region States Collectives
  /// <summary>
  /// Each collective is a group of PlayerState values, built once in Init, that a check tests the
  /// current state against with Contains.
  /// </summary>
  private PlayerCollectiveState isInMiddleOfJump;

  private PlayerCollectiveState isIdle;
  private PlayerCollectiveState isRunning;
  private PlayerCollectiveState isFalling;
  private PlayerCollectiveState isDunkStart;
  private PlayerCollectiveState canHitGround;
  private PlayerCollectiveState canLand;
  private PlayerCollectiveState isFirstJump;
  private PlayerCollectiveState isFirstJumpFallDown;
  #endregion


  /// <summary>
  /// Order matters here: the collectives are built first, defaultYPosition is written into the
  /// parameters object before it is handed to PlayerMoveManager, and visualObjectTransform must
  /// exist before the final Restart call uses it.
  /// </summary>
  public void Init(ActionObjectsController actionObjectsController, Action onPlayerCrashCallback, CoinSpawner coinSpawner, DunkMessageSpawner dunkMessageSpawner, SessionInfo sessionInfo, PositionApprover positionApprover)
  {
    isInMiddleOfJump = CollectiveCreatorIsInMiddleOfJump();
    isIdle = CollectiveCreatorIsIdle();
    isRunning = CollectiveCreatorIsRunning();
    isFalling = CollectiveCreatorIsFalling();
    isDunkStart = CollectiveCreatorIsDunkStart();
    canHitGround = CollectiveCreatorCanHitGround();
    canLand = CollectiveCreatorCanLand();
    isFirstJump = CollectiveCreatorIsFirstJump();
    isFirstJumpFallDown = CollectiveCreatorIsFirstJumpFallDown();

    playerCharacterSkin.Init(PlayerPrefsAdapter.SelectedCharacter);
    playerCrash = new PlayerCrash(onPlayerCrashCallback);
    this.positionApprover = positionApprover;

    stateManager = new PlayerStateManager();
    moveParameters.defaultYPosition = transform.position.y;
    moveManager = new PlayerMoveManager(moveParameters, actionObjectsController);
    animationController.Init(stateManager, moveManager, ball, trickSelector);
    this.coinSpawner = coinSpawner;
    this.dunkMessageSpawner = dunkMessageSpawner;

    startPosition = transform.position;
    startRotation = transform.rotation;
    this.actionObjectsController = actionObjectsController;
    this.sessionInfo = sessionInfo;

    visualObjectTransform = new PlayerTransform(transform);
    // The event is static, so the handler stays attached after this object is gone unless
    // OnDestroy removes it.
    PlayerStateManager.OnPlayerStateChanged += OnStateChanged;

    playerShadow.Init(visualObjectTransform);
    Restart();
  }

  /// <summary>
  /// Also disposes the helpers that subscribed to the same static event.
  /// </summary>
  private void OnDestroy()
  {
    PlayerStateManager.OnPlayerStateChanged -= OnStateChanged;
    playerCrash.Dispose();
    moveManager.Dispose();
  }

  /// <summary>
  /// Returns a delegate bound to the current move manager, so it only works after Init has created
  /// it.
  /// </summary>
  public Action GetOnNewSectionEnterCallback()
  {
    return moveManager.OnNewSectionEnter;
  }

  public void StartGame()
  {
    HandleStartRunning();
  }

  /// <summary>
  /// Resets position, rotation, the visual binding, state and movement; the animation restart
  /// replays the run trick.
  /// </summary>
  public void Restart()
  {
    transform.position = startPosition;
    transform.rotation = startRotation;
    visualObjectTransform.SetTransform(transform);
    stateManager.Restart();
    moveManager.Restart();

    animationController.Restart(shouldFireRunTrick: true);
  }

  /// <summary>
  /// Resumes play without restarting movement: y returns to the start height, x moves under the
  /// next basket, the ejector is skipped and running starts at once without the run trick.
  /// </summary>
  public void OnContinue()
  {
    transform.rotation = startRotation;
    // Only the visual object's z survives these two lines, since y and then x are replaced.
    transform.position = visualObjectTransform.position.ChangeY(startPosition.y);
    transform.position = transform.position.ChangeX(actionObjectsController.GetNextBasket().transform.position.x);
    visualObjectTransform.SetTransform(transform);
    stateManager.Restart();
    animationController.Restart(shouldFireRunTrick: false);
    actionObjectsController.SkipToNextEjector();
    stateManager.MoveNextState(PlayerCommand.StartRunning);
  }

  public float GetDunkFactor(Vector2 position)
  {
    return moveManager.GetDunkFactor(position);
  }

  public PlayerState GetState()
  {
    return stateManager.GetCurrentState();
  }

  public PlayerTransform GetVisualObjectTransform()
  {
    return visualObjectTransform;
  }

  public void RefreshSkin()
  {
    playerCharacterSkin.SetSkin(PlayerPrefsAdapter.SelectedCharacter);
    animationController.Refresh();
  }

  #region Unity lifecycle
  /// <summary>
  /// Per physics step, movement proposes a position, PositionApprover may alter it, the collision
  /// checks may snap it and change state, and only then is the transform moved. Inside FixedUpdate,
  /// Unity's Time.deltaTime returns the fixed timestep.
  /// </summary>
  private void FixedUpdate()
  {
    Vector2 newPosition = moveManager.GetPosition(stateManager.GetCurrentState(), transform.position, Time.deltaTime);
    newPosition = positionApprover.CheckPosition(newPosition);
    CheckCollisionsWithEnvironment(ref newPosition, transform.position);

    transform.position = newPosition;
  }
  #endregion

  #region Input Listener
  /// <summary>
  /// Both checks use the state read before either handler runs, so a state change made by the first
  /// handler cannot trigger the second on the same tap.
  /// </summary>
  public void OnPlayerTap()
  {
    PlayerState actualState = stateManager.GetCurrentState();

    if (isInMiddleOfJump.Contains(actualState)) HandleJumpDown();
    if (isDunkStart.Contains(actualState)) HandleDunkSuccessOrFail();
  }
  #endregion




  /// <summary>
  /// The state is read once, so every check below tests the state from the start of the step, even
  /// after an earlier handler has changed it. currentPosition, by contrast, carries each handler's
  /// snap into the later checks. lastPosition is the position before this step and serves the
  /// crossing tests.
  /// </summary>
  private void CheckCollisionsWithEnvironment(ref Vector2 currentPosition, Vector2 lastPosition)
  {
    PlayerState actualState = stateManager.GetCurrentState();

    if (isRunning.Contains(actualState) && actionObjectsController.GetEjector().HasCrossedJumpPoint(currentPosition))
      HandleFirstJump();

    if (isFalling.Contains(actualState) &&
      actionObjectsController.GetTrampoline().HasCrossedYAxis(currentPosition, lastPosition))
    {
      // The trampoline is given the point where the fall meets its top; HandleBounceOrDunk
      // computes that same point again and snaps the player to it.
      actionObjectsController.GetTrampoline().OnJump(actionObjectsController.GetTrampoline().GetPositionOnTopOfActionObject(currentPosition, moveManager.GetFallVelocity()));
      HandleBounceOrDunk(ref currentPosition);
      OnJumpFromTrampoline();
    }

    // Reaching y 0 in the upward or airborne jump states ends in HitGround.
    if (canHitGround.Contains(actualState) &&
      currentPosition.y <= 0)
      HandleHitGround(ref currentPosition);

    // After a dunk the player drops until y reaches LAND_HEIGHT (1) and then lands there.
    if (canLand.Contains(actualState) &&
      currentPosition.y <= LAND_HEIGHT)
      HandleLanding(ref currentPosition);

    if (isFirstJumpFallDown.Contains(actualState)
      && actionObjectsController.GetEjector().HasCrossedEjector(currentPosition, lastPosition))
    {
      HandleFirstJumpBounce(ref currentPosition);
      OnJumpFromEjector();
    }
  }



  private void HandleStartRunning()
  {
    stateManager.MoveNextState(PlayerCommand.StartRunning);
  }

  /// <summary>
  /// Decides at tap time, from the current position and fall velocity, whether the coming fall will
  /// meet the trampoline. The PlayGrund sound plays in both cases.
  /// </summary>
  private void HandleJumpDown()
  {
    if (actionObjectsController.GetTrampoline().WillHitActionObject(transform.position, moveManager.GetFallVelocity()))
    {
      stateManager.MoveNextState(PlayerCommand.JumpDownSuccess);
    }
    else
    {
      stateManager.MoveNextState(PlayerCommand.JumpDownFailed);
    }

    SoundManager.Instance.PlayGrund();
  }

  /// <summary>
  /// Hands the ejector's position and animation end point to the movement for the launch arc. When
  /// GetEjector returns null it only logs, but the state still advances to FireFirstJump.
  /// </summary>
  private void HandleFirstJump()
  {
    EjectorActionObject ejector = actionObjectsController.GetEjector();
    if (ejector != null)
    {
      moveManager.SetDataForFirstJump(ejector.transform.position, ejector.GetAnimEndPosition());
    }
    else
    {
      Debug.Log("Ejector expected but something else found");
    }
    stateManager.MoveNextState(PlayerCommand.FireFirstJump);
    SoundManager.Instance.PlayShoeSqueak();
  }

  /// <summary>
  /// Snaps the player onto the trampoline top and grants one coin for a perfect jump. It then picks
  /// a dunk or a plain bounce by the type of the object that follows the trampoline.
  /// </summary>
  private void HandleBounceOrDunk(ref Vector2 currentPosition)
  {
    ActionObject nextActionObject = actionObjectsController.GetNextActionObject();

    Vector2 trampolineCenter = actionObjectsController.GetTrampoline().GetPositionOnTopOfActionObject(currentPosition, moveManager.GetFallVelocity());
    bool perfectJump = actionObjectsController.GetTrampoline().IsPerfectJump(trampolineCenter);
    if (perfectJump)
    {
      coinSpawner.SpawnCoin(actionObjectsController.GetTrampoline().Position);
      sessionInfo.AddCoin();
    }
    currentPosition = trampolineCenter;

    // Basket next: the jump data comes from the current trampoline before the advance, and
    // GetBasket is read after it, so this call order has to stay.
    if (nextActionObject.Type == ActionObjectType.Basket)
    {
      // The dunk arc starts from the transform position before this step, not from the snapped
      // currentPosition.
      Vector3 trickStartPosition = transform.position;
      Vector3 dunkEndPosition = nextActionObject.Position;

      SetDataForJump(actionObjectsController.GetTrampoline().GetTrampolineType());
      actionObjectsController.MoveCurrentObjectToNext();
      moveManager.SetDataForDunkStart(trickStartPosition, actionObjectsController.GetBasket().GetAnimEndPosition());
      trickSelector.SetNewDunk();
      animationController.FireDunkStartAnimation(moveManager.GetDunkStartDuration());
      stateManager.MoveNextState(PlayerCommand.FireDunkStart);
    }
    else
    {
      // Plain bounce: the state changes before the trampoline is passed, the reverse of the basket
      // branch.
      SetDataForJump(actionObjectsController.GetTrampoline().GetTrampolineType());
      stateManager.MoveNextState(PlayerCommand.Bounce);
      actionObjectsController.MoveCurrentObjectToNext();
    }

    SoundManager.Instance.PlayTrampolineBounce(perfectJump);
  }

  /// <summary>
  /// Judges the dunk from the ball bone's animated position and the fall velocity. Both outcomes
  /// pass the basket with MoveCurrentObjectToNext and raise OnDunk.
  /// </summary>
  private void HandleDunkSuccessOrFail()
  {
    Vector2 position = animationController.GetBallBonePosition();
    Vector2 movement = moveManager.GetFallVelocity();

    bool dunkHit = actionObjectsController.GetBasket().WillHitActionObject(position, movement);
    if (dunkHit)
    {
      BasketActionObject basket = actionObjectsController.GetBasket();
      var dunkQuality = basket.GetDunkQuality(basket, position, movement);
      animationController.FireDunkFinishAnimation(basket.BasketSkeletons, dunkQuality);
      actionObjectsController.MoveCurrentObjectToNext();
      stateManager.MoveNextState(PlayerCommand.DunkSuccess);
      sessionInfo.AddScore();
      // The unlock counter grows only while every prize machine character is unlocked and some
      // character is still locked.
      if (CharactersInfoDB.Instance.AreAllCharactersFromPrizeMachineUnlocked() && !CharactersInfoDB.Instance.AreAllCharactersUnlocked()) {
        PlayerPrefsAdapter.DunksCountForCharactersUnlocking++;
      }
      dunkMessageSpawner.SpawnDunkMessage(TricksDB.Instance.GetDunkInfo(trickSelector.GetCurrentDunk()).DunkName);
      // Receives SessionScore minus one, read after AddScore has already run.
      SoundManager.Instance.PlayOnMascotDunkSuccess(sessionInfo.SessionScore - 1);
    }
    else
    {
      stateManager.MoveNextState(PlayerCommand.DunkStartLanding);
      actionObjectsController.MoveCurrentObjectToNext();
      dunkMessageSpawner.SpawnTooEarlyMessage();
      SoundManager.Instance.PlayOnMascotFail();
    }

    OnDunk(dunkHit);
  }

  /// <summary>
  /// Maps launch progress onto the ejector top. With firstJumpSuccessFactor 0.2 the threshold is
  /// 0.8: factor 0.9 gives (0.9 - 0.8) / 0.2 = 0.5 and factor 1 gives 1, while anything below 0.8
  /// fails. The top slice [1 - s, 1] is thus stretched onto [0, 1].
  /// </summary>
  private void HandleFirstJumpSuccessOrFail(Vector2 currentPosition)
  {
    float factor = moveManager.GetFirstJumpFactor(currentPosition);
    if (factor >= 1 - moveParameters.firstJumpSuccessFactor)
    {
      float newFactor = (factor - (1 - moveParameters.firstJumpSuccessFactor)) / moveParameters.firstJumpSuccessFactor;
      Vector3 newPosition = actionObjectsController.GetEjector().GetPositionOnTopWithFactor(newFactor);
      moveManager.SetDataForFirstJumpFallDown(currentPosition, newPosition);
      stateManager.MoveNextState(PlayerCommand.FirstJumpSuccess);
      SoundManager.Instance.PlayTrampolineBounce(false);
    }
    else
    {
      stateManager.MoveNextState(PlayerCommand.FirstJumpFailed);
    }
  }

  /// <summary>
  /// Clamps to the ground line so the step never ends below y 0.
  /// </summary>
  private void HandleHitGround(ref Vector2 currentPosition)
  {
    currentPosition = currentPosition.ChangeY(0);
    stateManager.MoveNextState(PlayerCommand.HitGround);
    SoundManager.Instance.PlayCrash();
  }

  private void HandleLanding(ref Vector2 currentPosition)
  {
    currentPosition = currentPosition.ChangeY(LAND_HEIGHT);
    stateManager.MoveNextState(PlayerCommand.FireLanding);
    SoundManager.Instance.PlayLanding();
  }

  /// <summary>
  /// Snaps onto the ejector top at the point where the fall meets it.
  /// </summary>
  private void HandleFirstJumpBounce(ref Vector2 currentPosition)
  {
    currentPosition = actionObjectsController.GetEjector().GetPositionOnTopOfEjector(currentPosition, moveManager.GetFallVelocity());
    stateManager.MoveNextState(PlayerCommand.FirstJumpBounce);
  }

  /// <summary>
  /// A FirstJumpEnded or FirstJumpBounce command completes the launch. While in RagDoll the visual
  /// transform follows the ragdoll, and leaving RagDoll binds it back to this object's transform.
  /// </summary>
  private void OnStateChanged(PlayerState previousState, PlayerState currentState, PlayerCommand command)
  {
    if (command == PlayerCommand.FirstJumpEnded || command == PlayerCommand.FirstJumpBounce)
      OnFirstJumpFinished();

    if (currentState == PlayerState.RagDoll)
    {
      visualObjectTransform.SetTransform(animationController.GetRagdollTransform());
    }
    if (previousState == PlayerState.RagDoll && currentState != PlayerState.RagDoll)
    {
      visualObjectTransform.SetTransform(transform);
    }
  }

  /// <summary>
  /// Fires the ejector, passes it, and prepares the next arc as a Normal trampoline jump.
  /// </summary>
  private void OnFirstJumpFinished()
  {
    actionObjectsController.GetEjector().OnJump();
    actionObjectsController.MoveCurrentObjectToNext();
    SetDataForJump(TrampolineType.Normal);
    SoundManager.Instance.PlayTrampolineBounce(false);
  }

  /// <summary>
  /// Keeps movement and animation on the same trampoline type, so both must always change together.
  /// </summary>
  private void SetDataForJump(TrampolineType trampolineType)
  {
    moveManager.SetDataForJump(trampolineType);
    animationController.SetTrampolineType(trampolineType);
  }

  #region Collectives creators

  /// <summary>
  /// In every creator the included and excluded arrays together name the same 16 PlayerState
  /// values, each in exactly one of them.
  /// </summary>
  private static PlayerCollectiveState CollectiveCreatorIsIdle()
  {
    PlayerState[] list = {
      PlayerState.Idle,
    };
    PlayerState[] not = new[] {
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
      PlayerState.Landing,
      PlayerState.RagDoll,
      PlayerState.None
    };

    return new PlayerCollectiveState(list, not);
  }

  /// <summary>
  /// A tap in any of these airborne states starts the jump down.
  /// </summary>
  private static PlayerCollectiveState CollectiveCreatorIsInMiddleOfJump()
  {
    PlayerState[] list = {
      PlayerState.JumpUp,
      PlayerState.JumpLoop,
      PlayerState.AirTrick,
    };
    PlayerState[] not = new[] {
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
    };

    return new PlayerCollectiveState(list, not);
  }

  /// <summary>
  /// The ejector's jump point fires the launch only while the player is in one of these states.
  /// </summary>
  private static PlayerCollectiveState CollectiveCreatorIsRunning()
  {
    PlayerState[] list = {
      PlayerState.RunBeforeTrick,
      PlayerState.RunTrick,
      PlayerState.RunAfterTrick,
    };
    PlayerState[] not = new[] {
      PlayerState.Idle,
      PlayerState.FirstJump,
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
    };

    return new PlayerCollectiveState(list, not);
  }

  /// <summary>
  /// JumpDown is the only state in which a trampoline is detected.
  /// </summary>
  private static PlayerCollectiveState CollectiveCreatorIsFalling()
  {
    PlayerState[] list = {
      PlayerState.JumpDown,
    };
    PlayerState[] not = new[] {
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
      PlayerState.DunkFinish,
      PlayerState.DunkLanding,
      PlayerState.Landing,
      PlayerState.RagDoll,
      PlayerState.None
    };

    return new PlayerCollectiveState(list, not);
  }

  /// <summary>
  /// A tap in DunkStart judges the dunk.
  /// </summary>
  private static PlayerCollectiveState CollectiveCreatorIsDunkStart()
  {
    PlayerState[] list = {
      PlayerState.DunkStart,
    };
    PlayerState[] not = new[] {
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
    };

    return new PlayerCollectiveState(list, not);
  }

  /// <summary>
  /// The same three states as IsInMiddleOfJump, tested against y 0 instead of against taps.
  /// </summary>
  private static PlayerCollectiveState CollectiveCreatorCanHitGround()
  {
    PlayerState[] list = {
      PlayerState.JumpUp,
      PlayerState.JumpLoop,
      PlayerState.AirTrick,
    };
    PlayerState[] not = new[] {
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
    };

    return new PlayerCollectiveState(list, not);
  }

  /// <summary>
  /// The two dunk end states stop at LAND_HEIGHT.
  /// </summary>
  private static PlayerCollectiveState CollectiveCreatorCanLand()
  {
    PlayerState[] list = {
      PlayerState.DunkFinish,
      PlayerState.DunkLanding,
    };
    PlayerState[] not = new[] {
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
      PlayerState.DunkStart,
      PlayerState.Landing,
      PlayerState.RagDoll,
      PlayerState.None
    };

    return new PlayerCollectiveState(list, not);
  }

  private static PlayerCollectiveState CollectiveCreatorIsFirstJump()
  {
    PlayerState[] list = {
      PlayerState.FirstJump,
    };
    PlayerState[] not = new[] {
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
    };

    return new PlayerCollectiveState(list, not);
  }

  /// <summary>
  /// Tested for crossing the ejector on the way down after the launch.
  /// </summary>
  private static PlayerCollectiveState CollectiveCreatorIsFirstJumpFallDown()
  {
    PlayerState[] list = {
      PlayerState.FirstJumpFallDown,
    };
    PlayerState[] not = new[] {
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
    };

    return new PlayerCollectiveState(list, not);
  }
  #endregion
}
