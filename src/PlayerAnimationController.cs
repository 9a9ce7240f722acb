/*
 * Plays the player's Spine animations in response to player state changes. Init builds the
 * state-to-animation map, subscribes to the static PlayerStateManager.OnPlayerStateChanged event
 * and initialises the ragdoll and ball blender on the same GameObject. Each change looks up a base
 * clip name through the map and infoList, plays it on track 0 with a per-state time scale, and for
 * one-shot clips hooks a Complete handler that sends the next PlayerCommand back to the state
 * manager. At most one such handler is recorded, and it is unhooked before any new clip starts.
 * Dunk clips are started by explicit calls instead.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Spine;
using Spine.Unity;

public class PlayerAnimationController : MonoBehaviour
{
    #region Fields
    /// <summary>
    /// Searched with Find by type or by Spine name, which returns the first match or null, so each
    /// type and name should appear once.
    /// </summary>
    [SerializeField]
    private List<PlayerAnimationInfo> infoList = null;

    [SerializeField]
    private SkeletonAnimation skeletonAnimation = null;

    /// <summary>
    /// States absent from this map get an empty clip name in FireAnimation and an Idle fallback
    /// with an error in GetAnimation.
    /// </summary>
    private Dictionary<PlayerState, PlayerAnimations> statesToAnimationsDictionary;
    private PlayerStateManager stateManager;
    private RagdollController ragdollController;
    private DunkToBasketBallBlender dunkToBasketBallBlender;
    private CurrentTrickProvider currentTrickProvider;
    /// <summary>
    /// The entry and Complete handler currently hooked; clearing them before every new clip keeps a
    /// replaced clip from sending a stale command to the state manager.
    /// </summary>
    private TrackEntry currentAnimationTrackEntry;
    private Spine.AnimationState.TrackEntryDelegate currentTrackEntryCallback;
    /// <summary>
    /// Drawn when RunBeforeTrick starts and reused by RunAfterTrick so the run after the trick
    /// matches the one before; 0 means the run clip has no variations.
    /// </summary>
    private int runVariation;
    private int dunkVariation;
    private TrampolineType trampolineType;
    private const float RUN_TIME_SCALE = 1.5f;
    /// <summary>
    /// Set by Restart and cleared once the run trick command is sent, so at most one run trick
    /// fires per restart.
    /// </summary>
    private bool shouldFireRunTrick;
    #endregion

    #region Types
    private enum PlayerAnimations
    {
        Idle,
        Run,
        RunTrick,
        FirstJump,
        JumpUp,
        JumpLoop,
        AirTrick,
        JumpDown,
        DunkStart,
        DunkFinish,
        Landing,
        Empty
    }

    [Serializable]
    private class PlayerAnimationInfo
    {
        public PlayerAnimations type;
        public string spineAnimationName;
        public bool hasVariations;
        /// <summary>
        /// With hasVariations set, clips 1 to variationsCount exist as the base name plus the
        /// number, e.g. base "run" with count 3 means "run1", "run2" and "run3".
        /// </summary>
        public int variationsCount;
    }
    #endregion

    #region Animations
    /// <summary>
    /// Must run before Restart or any state change, since both use the map, the state manager and
    /// the components fetched here; a second call would subscribe the handler twice.
    /// </summary>
    public void Init(PlayerStateManager stateManager, PlayerMoveManager moveManager, Rigidbody2D ball, CurrentTrickProvider currentTrickProvider)
    {
        FillDictionaryWithData();
        this.stateManager = stateManager;
        PlayerStateManager.OnPlayerStateChanged += OnPlayerStateChanged;

        ragdollController = GetComponent<RagdollController>();
        ragdollController.Init(skeletonAnimation, moveManager, ball);

        dunkToBasketBallBlender = GetComponent<DunkToBasketBallBlender>();
        dunkToBasketBallBlender.Init(ball, skeletonAnimation);

        this.currentTrickProvider = currentTrickProvider;
    }

    private void OnDestroy()
    {
        PlayerStateManager.OnPlayerStateChanged -= OnPlayerStateChanged;
    }

    /// <summary>
    /// The setup pose clears bone changes left by the previous clip before Idle plays; variation 0
    /// lets SetAnimation choose a random Idle variant.
    /// </summary>
    public void Restart(bool shouldFireRunTrick)
    {
        this.shouldFireRunTrick = shouldFireRunTrick;
        skeletonAnimation.skeleton.SetToSetupPose();
        SetAnimation(GetAnimationName(PlayerState.Idle), true, 0);
        ragdollController.Restart();
    }

    public void OnPlayerStateChanged(PlayerState previousState, PlayerState currentState, PlayerCommand command)
    {
        ChangeAnimation(currentState);
    }

    public Vector2 GetBallBonePosition()
    {
        Bone bone = skeletonAnimation.skeleton.FindBone(AnimationBones.Ball);
        return bone.GetWorldPosition(skeletonAnimation.transform);
    }

    public float GetFirstJumpAnimationTime()
    {
        // Read from the skeleton data rather than from a playing track, so it is available before
        // the jump starts and ignores timeScale.
        return skeletonAnimation.SkeletonDataAsset.GetAnimationStateData().SkeletonData.FindAnimation("first_jump").Duration;
    }

    public Transform GetRagdollTransform()
    {
        return ragdollController.GetRagdollTransform();
    }

    public void SetTrampolineType(TrampolineType trampolineType)
    {
        this.trampolineType = trampolineType;
    }

    public void Refresh()
    {
        ragdollController.Refresh();
    }
    #endregion

    #region Fire Animations
    /// <summary>
    /// Fits the dunk start clip into the given time: timeScale becomes clip duration over target,
    /// e.g. a 1.2 second clip with a 0.6 second target plays at 2.0; the target must be above zero.
    /// </summary>
    public void FireDunkStartAnimation(float dunkStartAnimationTargetDuration)
    {
        string nameStart = GetAnimationName(PlayerAnimations.DunkStart);
        // The dunk's AnimationID picks the variation; an ID outside the DunkStart range is
        // replaced by a random valid one.
        int variation = TricksDB.Instance.GetDunkInfo(currentTrickProvider.GetCurrentDunk()).AnimationID;

        dunkVariation = GetSafeAnimationVariation(PlayerAnimations.DunkStart, variation);
        string animName = GetAnimationNameIgnoringEnd(nameStart, dunkVariation);
        skeletonAnimation.timeScale = 0.0f;
        currentAnimationTrackEntry = SetForceAnimation(animName, false);
        skeletonAnimation.timeScale = currentAnimationTrackEntry.Animation.Duration / dunkStartAnimationTargetDuration;
        currentTrackEntryCallback = OnDunkStartAnimationEnded;
        currentAnimationTrackEntry.Complete += currentTrackEntryCallback;

    }

    /// <summary>
    /// Plays the finish clip for the stored dunkVariation at normal speed and starts blending the
    /// ball to the basket; SetForceAnimation unhooks the start clip's handler, so
    /// OnDunkStartAnimationEnded can't fire afterwards.
    /// </summary>
    public void FireDunkFinishAnimation(BasketSkeletons basketSkeletons, DunkQuality dunkQuality)
    {
        string nameStart = GetAnimationName(PlayerAnimations.DunkFinish);
        string animName = GetAnimationNameIgnoringEnd(nameStart, dunkVariation);
        skeletonAnimation.timeScale = 1.0f;
        SetForceAnimation(animName, false);
        dunkToBasketBallBlender.BlendToBone(basketSkeletons, dunkQuality);
    }

    /// <summary>
    /// Looping clips play until the next state change; one-shot clips hook a Complete handler that
    /// issues the command to leave the state.
    /// </summary>
    private void FireAnimation(PlayerState playerState)
    {
        PlayerAnimations animation = PlayerAnimations.Idle;
        string spineAnimationName = string.Empty;

        if (IsAnimationDefinedForPlayerState(playerState))
        {
            animation = GetAnimation(playerState);
            spineAnimationName = GetAnimationName(animation);
        }

        switch (playerState)
        {
            case PlayerState.Idle:
                skeletonAnimation.timeScale = 1.0f;
                SetAnimation(spineAnimationName, true, 0);
                break;

            case PlayerState.RunBeforeTrick:
                runVariation = GetRandomAnimationVariation(animation);
                skeletonAnimation.timeScale = RUN_TIME_SCALE;
                // This clip loops, so Complete fires at the end of every cycle and the run keeps
                // cycling until shouldFireRunTrick is set.
                currentAnimationTrackEntry = SetAnimation(spineAnimationName, true, runVariation);
                currentTrackEntryCallback = OnRunBeforeAnimationEnded;
                currentAnimationTrackEntry.Complete += currentTrackEntryCallback;
                break;

            case PlayerState.RunTrick:
                skeletonAnimation.timeScale = RUN_TIME_SCALE;
                currentAnimationTrackEntry = SetAnimation(spineAnimationName, false, 0);
                currentTrackEntryCallback = OnRunTrickEndedAnimationEnded;
                currentAnimationTrackEntry.Complete += currentTrackEntryCallback;
                break;

            case PlayerState.RunAfterTrick:
                skeletonAnimation.timeScale = RUN_TIME_SCALE;
                SetAnimation(spineAnimationName, true, runVariation);
                break;

            case PlayerState.FirstJump:
                skeletonAnimation.timeScale = 1.0f;
                currentAnimationTrackEntry = SetAnimation(spineAnimationName, false, 0);
                currentTrackEntryCallback = OnFirstJumpAnimationEnded;
                currentAnimationTrackEntry.Complete += currentTrackEntryCallback;
                break;

            case PlayerState.FirstJumpFallDown:
                skeletonAnimation.timeScale = 1.0f;
                SetAnimation(spineAnimationName, false, 0);
                break;

            case PlayerState.JumpUp:
                skeletonAnimation.timeScale = 2.0f;
                currentAnimationTrackEntry = SetAnimation(spineAnimationName, false, 0);
                currentTrackEntryCallback = OnJumpUpAnimationEnded;
                currentAnimationTrackEntry.Complete += currentTrackEntryCallback;
                break;

            case PlayerState.JumpLoop:
                skeletonAnimation.timeScale = 1.0f;
                SetAnimation(spineAnimationName, true, 0);
                break;

            case PlayerState.AirTrick:
                skeletonAnimation.timeScale = 1.0f;
                currentAnimationTrackEntry = SetAnimation(spineAnimationName, false, 0);
                currentTrackEntryCallback = OnAirTrickAnimationEnded;
                currentAnimationTrackEntry.Complete += currentTrackEntryCallback;
                break;

            case PlayerState.JumpDown:
                skeletonAnimation.timeScale = 1.0f;
                SetAnimation(spineAnimationName, true, 0);
                break;

            // Dunk clips need a target duration and basket data this handler lacks, so
            // FireDunkStartAnimation and FireDunkFinishAnimation play them.
            case PlayerState.DunkStart:
                break;

            case PlayerState.DunkFinish:
                break;

            case PlayerState.DunkLanding:
                skeletonAnimation.timeScale = 1.0f;
                SetAnimation(spineAnimationName, true, 0);
                break;

            case PlayerState.Landing:
                skeletonAnimation.timeScale = 1.0f;
                currentAnimationTrackEntry = SetAnimation(spineAnimationName, false, 0);
                currentTrackEntryCallback = OnLandingAnimationEnded;
                currentAnimationTrackEntry.Complete += currentTrackEntryCallback;
                break;

            // Plays the clip of the Empty entry, looping, and tells the blender of the crash.
            case PlayerState.RagDoll:
                skeletonAnimation.timeScale = 1.0f;
                SetAnimation(spineAnimationName, true, 0);
                dunkToBasketBallBlender.OnPlayerCrash();
                break;

            default:
                Debug.Log("PlayerAnimationController. FireAnimation-NoSwitchCase!");
                break;
        }
    }

    /// <summary>
    /// Strong and SuperStrong trampolines, as set through SetTrampolineType, lead to an air trick;
    /// any other type goes to the jump loop.
    /// </summary>
    private void OnJumpUpAnimationEnded(TrackEntry entry)
    {
        if (trampolineType == TrampolineType.Strong || trampolineType == TrampolineType.SuperStrong)
        {
            stateManager.MoveNextState(PlayerCommand.FireAirTrick);
        }
        else
        {
            stateManager.MoveNextState(PlayerCommand.FireJumpLoop);
        }
    }

    private void OnAirTrickAnimationEnded(TrackEntry entry)
    {
        stateManager.MoveNextState(PlayerCommand.AirTrickEnded);
    }

    /// <summary>
    /// Fires when the scaled start clip ends, so about the target duration after
    /// FireDunkStartAnimation; the state advances before the dunk and sound calls.
    /// </summary>
    private void OnDunkStartAnimationEnded(TrackEntry entry)
    {
        stateManager.MoveNextState(PlayerCommand.DunkStartEnded);
        PlayerController.OnDunk(false);
        SoundManager.Instance.PlayBasketCrash();
    }

    private void OnLandingAnimationEnded(TrackEntry entry)
    {
        stateManager.MoveNextState(PlayerCommand.LandingEnded);
    }

    /// <summary>
    /// Called at the end of every run cycle; without the flag it does nothing and the run keeps
    /// looping.
    /// </summary>
    private void OnRunBeforeAnimationEnded(TrackEntry entry)
    {
        if (shouldFireRunTrick)
        {
            stateManager.MoveNextState(PlayerCommand.FireRunTrick);
            shouldFireRunTrick = false;
        }
    }

    private void OnRunTrickEndedAnimationEnded(TrackEntry entry)
    {
        stateManager.MoveNextState(PlayerCommand.RunTrickEnded);
    }

    private void OnFirstJumpAnimationEnded(TrackEntry entry)
    {
        stateManager.MoveNextState(PlayerCommand.FirstJumpEnded);
        PlayerController.OnJumpFromEjector();
    }
    #endregion

    #region Misc Private Methods
    private int GetRandomAnimationVariation(PlayerAnimations animation)
    {
        var spineAnimationName = GetAnimationName(animation);
        return GetRandomAnimationVariation(spineAnimationName);
    }

    /// <summary>
    /// Integer Random.Range excludes its upper bound, hence the +1: a count of 3 gives Range(1, 4),
    /// so 1, 2 or 3. Returns 0 for a clip without variations.
    /// </summary>
    private int GetRandomAnimationVariation(string animationName)
    {
        PlayerAnimationInfo foundInfo = GetAnimationInfo(animationName);
        if (foundInfo.hasVariations)
        {
            return UnityEngine.Random.Range(1, foundInfo.variationsCount + 1);
        }
        else
        {
            return 0;
        }
    }

    private int GetSafeAnimationVariation(PlayerAnimations animation, int variation)
    {
        var spineAnimationName = GetAnimationName(animation);
        return GetSafeAnimationVariation(spineAnimationName, variation);
    }

    /// <summary>
    /// Keeps the requested number only if the clip has variations and the number lies in 1 to
    /// variationsCount; with 4 variations, 3 stays 3, while 0 or 7 becomes a random 1 to 4. Without
    /// variations it returns 0.
    /// </summary>
    private int GetSafeAnimationVariation(string animationName, int variation)
    {
        PlayerAnimationInfo foundInfo = GetAnimationInfo(animationName);
        if (foundInfo.hasVariations && variation >= 1 && variation <= foundInfo.variationsCount)
        {
            return variation;
        }
        else
        {
            return GetRandomAnimationVariation(animationName);
        }
    }

    /// <summary>
    /// Plays the name exactly as given, with no variation suffix, for dunk clips whose full names
    /// are already resolved.
    /// </summary>
    private TrackEntry SetForceAnimation(string animationName, bool loop)
    {
        RemoveCallbackFromLastAnimation();
        Debug.Log("animationName: " + animationName);
        return skeletonAnimation.AnimationState.SetAnimation(0, animationName, loop);
    }

    /// <summary>
    /// Variation 0 means choose one: a random variation is drawn, and for a clip without variations
    /// it stays 0 and the bare name plays. Otherwise the number is appended, e.g. "run" with 2
    /// plays "run2".
    /// </summary>
    private TrackEntry SetAnimation(string animationName, bool loop, int variation)
    {
        RemoveCallbackFromLastAnimation();

        if (variation == 0)
        {
            variation = GetRandomAnimationVariation(animationName);
        }

        animationName += variation == 0 ? string.Empty : variation.ToString();
        return skeletonAnimation.AnimationState.SetAnimation(0, animationName, loop);
    }

    /// <summary>
    /// Unhooks only when both an entry and a handler are recorded, then clears both, so repeated
    /// calls do nothing.
    /// </summary>
    private void RemoveCallbackFromLastAnimation()
    {
        if (currentAnimationTrackEntry != null && currentTrackEntryCallback != null)
        {
            currentAnimationTrackEntry.Complete -= currentTrackEntryCallback;
            currentAnimationTrackEntry = null;
            currentTrackEntryCallback = null;
        }
    }

    private void ChangeAnimation(PlayerState playerState)
    {
        FireAnimation(playerState);
    }

    private bool IsAnimationDefinedForPlayerState(PlayerState state)
    {
        return statesToAnimationsDictionary.ContainsKey(state);
    }

    private PlayerAnimations GetAnimation(PlayerState state)
    {
        if (IsAnimationDefinedForPlayerState(state))
        {
            return statesToAnimationsDictionary[state];
        }
        else
        {
            Debug.LogError("PlayerAnimationController. No mapping for: " + state);
            return PlayerAnimations.Idle;
        }
    }

    private string GetAnimationName(PlayerAnimations animation)
    {
        PlayerAnimationInfo animationInfo = GetAnimationInfo(animation);
        if (animationInfo != null)
        {
            return animationInfo.spineAnimationName;
        }
        else
        {
            Debug.LogError("PlayerAnimationController. No animation info for: " + animation);
            return null;
        }
    }

    private string GetAnimationName(PlayerState state)
    {
        return GetAnimationName(GetAnimation(state));
    }

    private PlayerAnimationInfo GetAnimationInfo(PlayerAnimations animation)
    {
        return infoList.Find(x => x.type == animation);
    }

    private PlayerAnimationInfo GetAnimationInfo(string animationName)
    {
        return infoList.Find(x => x.spineAnimationName == animationName);
    }

    /// <summary>
    /// Returns, in skeleton-data order, the first clip named prefix plus variation, alone or
    /// followed by an underscore part. E.g. prefix "dunk", variation 2: "dunk2" and "dunk2_a"
    /// qualify, "dunk25" does not. Failing that, it logs and returns the first name that merely
    /// starts with the prefix.
    /// </summary>
    private string GetAnimationNameIgnoringEnd(string startofAnimationName, int variation)
    {
        ExposedList<Spine.Animation> animations = skeletonAnimation.SkeletonDataAsset.GetSkeletonData(false).Animations;
        List<string> animationNames = new List<string>();
        animations.ForEach(x => animationNames.Add(x.Name));
        string nameStartWithVariation = startofAnimationName + variation.ToString();

        //get animations starting from "run25" (for example "run_trick25")
        animationNames = animationNames.FindAll(x => x.StartsWith(nameStartWithVariation));

        //if exactly 1 - use it
        //if more than 1 - trying to find exactly suitable animation, for example: "run_trick255" in the pool of "run_trick25" and "run_trick25_end"
        foreach (var name in animationNames)
        {
            string variationPartOfName = name.Substring(nameStartWithVariation.Length);
            // An empty remainder is an exact match; one starting with an underscore is a suffixed
            // form of the same variation.
            if (variationPartOfName == null || variationPartOfName.Length == 0 || variationPartOfName[0] == '_')
            {
                return name;
            }
        }

        Debug.LogError("No match found!");
        return animationNames[0];
    }

    /// <summary>
    /// Several states share a clip: FirstJumpFallDown and DunkLanding use JumpDown, and both run
    /// states use Run. Dictionary.Add throws on a repeated key, so each state may be listed once.
    /// </summary>
    private void FillDictionaryWithData()
    {
        statesToAnimationsDictionary = new Dictionary<PlayerState, PlayerAnimations>();
        statesToAnimationsDictionary.Add(PlayerState.AirTrick, PlayerAnimations.AirTrick);
        statesToAnimationsDictionary.Add(PlayerState.DunkFinish, PlayerAnimations.DunkFinish);
        statesToAnimationsDictionary.Add(PlayerState.DunkStart, PlayerAnimations.DunkStart);
        statesToAnimationsDictionary.Add(PlayerState.FirstJump, PlayerAnimations.FirstJump);
        statesToAnimationsDictionary.Add(PlayerState.FirstJumpFallDown, PlayerAnimations.JumpDown);
        statesToAnimationsDictionary.Add(PlayerState.Idle, PlayerAnimations.Idle);
        statesToAnimationsDictionary.Add(PlayerState.JumpDown, PlayerAnimations.JumpDown);
        statesToAnimationsDictionary.Add(PlayerState.JumpLoop, PlayerAnimations.JumpLoop);
        statesToAnimationsDictionary.Add(PlayerState.JumpUp, PlayerAnimations.JumpUp);
        statesToAnimationsDictionary.Add(PlayerState.DunkLanding, PlayerAnimations.JumpDown);
        statesToAnimationsDictionary.Add(PlayerState.Landing, PlayerAnimations.Landing);
        statesToAnimationsDictionary.Add(PlayerState.RunAfterTrick, PlayerAnimations.Run);
        statesToAnimationsDictionary.Add(PlayerState.RunBeforeTrick, PlayerAnimations.Run);
        statesToAnimationsDictionary.Add(PlayerState.RunTrick, PlayerAnimations.RunTrick);
        statesToAnimationsDictionary.Add(PlayerState.RagDoll, PlayerAnimations.Empty);
    }
    #endregion
}
