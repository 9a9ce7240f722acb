/*
 * Keeps a list of child animations, each paired with a phase threshold, and starts each one the
 * first time a supervising animation reports a phase at or past that threshold. The supervisor
 * adds entries through Register and polls OnPhase with its current phase. Restart clears the
 * started flags so the children can fire again on the next run.
 */
using System.Collections.Generic;

public class AnimationScheduler : IAnimationScheduler {

    private List<ScheduledAnimation> scheduledAnimations;

    public AnimationScheduler() {
        scheduledAnimations = new List<ScheduledAnimation>();
    }

    public void Restart(bool restartDependents) {
        foreach (ScheduledAnimation scheduledAnimation in scheduledAnimations) {
            scheduledAnimation.Restart(restartDependents);
        }
    }

    /// <summary>
    /// Example: with thresholds 0.3 and 1, a phase of 0.35 starts only the first, and the second
    /// starts on the first call with a phase of 1 or more. WasStarted keeps each entry from
    /// starting twice in one run.
    /// </summary>
    public void OnPhase(float phase) {
        foreach (ScheduledAnimation scheduledAnimation in scheduledAnimations) {
            if (!scheduledAnimation.WasStarted &&
                scheduledAnimation.OnPhase <= phase) {
                scheduledAnimation.Start();
            }
        }
    }


    void IAnimationScheduler.Register(BaseCanvasAnimation toRegister, float onPhase) {
        if (scheduledAnimations == null) {
            scheduledAnimations = new List<ScheduledAnimation>();
        }

        scheduledAnimations.Add(new ScheduledAnimation(toRegister, onPhase));
    }


    private class ScheduledAnimation {
        private BaseCanvasAnimation animation;

        public ScheduledAnimation(BaseCanvasAnimation toRegister, float onPhase) {
            WasStarted = false;
            OnPhase = onPhase;

            animation = toRegister;
        }

        public bool WasStarted { get; private set; }

        public float OnPhase { get; private set; }

        public void Start() {
            animation.StartAnimation();
            WasStarted = true;
        }

        public void Restart(bool restartAnimationObject) {
            WasStarted = false;

            if (restartAnimationObject) {
                animation.Restart(true);
            }
        }
    }
}
