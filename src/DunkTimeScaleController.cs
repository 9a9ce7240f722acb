/*
 * Slows time while the player is in DunkStart, and restores normal speed once when the player
 * leaves that state. The slowdown comes from a curve of the dunk factor, scaled by how close the
 * session score is to a threshold.
 */
using UnityEngine;

public class DunkTimeScaleController : MonoBehaviour
{
    [SerializeField]
    private AnimationCurve dunkTimeScale;

    [Header("DunkTimeScaleDeacreaseScaler")]
    [SerializeField]
    private AnimationCurve dunkTimeScaleImpact;
    [SerializeField]
    private int minDunkTimeScaleImpactScore;

    private bool isActive = false;
    private Transform player;
    private PlayerMoveManager.GetDunkFactorDelegate getDunkFactor;
    private PlayerStateManager.GetCurrentStateDelegate getCurrentPlayerState; 
    private ISessionInfo sessionInfo;

    public void Init(Transform player,
        PlayerMoveManager.GetDunkFactorDelegate getDunkFactor, PlayerStateManager.GetCurrentStateDelegate getCurrentState, ISessionInfo sessionInfo)
    {
        this.player = player;
        this.getDunkFactor = getDunkFactor;
        this.getCurrentPlayerState = getCurrentState;
        this.sessionInfo = sessionInfo;
    }

    void Update()
    {
        if (getCurrentPlayerState.Invoke() == PlayerState.DunkStart)
        {
            // A time scale of 0 is left untouched, so a pause is not overridden.
            if (Time.timeScale != 0f) {
                // The score fraction reaches 1 at minDunkTimeScaleImpactScore. With a threshold of
                // 100 and a score of 50, the impact curve is read at 0.5 and multiplies the dunk
                // factor.
                float dunkTimeScaleImpactScaler = dunkTimeScaleImpact.Evaluate(Mathf.InverseLerp(0f, (float)minDunkTimeScaleImpactScore, sessionInfo.SessionScore));
                CommonMethods.SetTimeScaleSmoothed(dunkTimeScale.Evaluate(getDunkFactor(player.position) * dunkTimeScaleImpactScaler));
            }

            isActive = true;
        }
        else if (isActive)
        {
            CommonMethods.SetTimeScaleSmoothed(1f);
            isActive = false;
        }
    }
}
