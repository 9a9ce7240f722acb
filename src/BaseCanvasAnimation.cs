/*
 * Drives a UI animation by advancing a phase from 0 to 1 over duration in unscaled time and
 * handing it, reversed if set, to the subclass's Calculate. Animations can nest: one with
 * registerTo set adds itself to that animation's scheduler, which starts it once the parent's
 * phase reaches startInSupervisorPhase. Init must run before StartAnimation or Restart, because
 * both use the scheduler that Init, or a child's registration, creates.
 */
using System;
using System.Collections;
using UnityEngine;

public abstract class BaseCanvasAnimation : MonoBehaviour {

    [Header("Scheduler")]
    [SerializeField]
    private BaseCanvasAnimation registerTo;
    [SerializeField, Range(0f, 1f)]
    private float startInSupervisorPhase = 1f;

    [Header("Animation")]
    [SerializeField]
    private float delay;
    [SerializeField]
    private float duration = 1f;

    [SerializeField]
    private bool loop;
    [SerializeField]
    private bool reverse;

    private AnimationScheduler scheduler;

    protected float phase;
    protected bool animating;

    private bool restartOnInit = true;

    protected float scaleFactor;

    public bool IsScheduled {
        get {
            return registerTo != null;
        }
    }
    public bool InvokeChildsAnimation { get; set; }

    public Action OnAnimationEnd = () => { };


    public virtual void Init(bool restartOnInit) {
        this.restartOnInit = restartOnInit;

        Init();
    }

    public virtual void Init() {
        InvokeChildsAnimation = true;

        // A child whose Init ran first may already have created this scheduler through
        // GetScheduler; reusing it keeps that child's registration.
        if (scheduler == null) {
            scheduler = new AnimationScheduler();
        }

        TryRegister();

        if (restartOnInit) {
            Restart();
        }
    }

    public void StartAnimation() {
        Restart();

        // The delay is waited out with WaitForSeconds, which follows scaled time. With no delay,
        // children whose threshold is 0 start at once.
        if (delay > 0f) {
            StartCoroutine(StartAnimationWithDelay());
        }
        else {
            animating = true;
            scheduler.OnPhase(phase);
        }
    }

    public void StopAnimation() {
        animating = false;
    }

    public virtual void Restart(bool recursive = false) {
        phase = 0f;

        StopAnimation();

        Refresh(phase);

        scheduler.Restart(recursive);
    }

    public IAnimationScheduler GetScheduler() {
        if (scheduler == null) {
            scheduler = new AnimationScheduler();
        }

        return scheduler;
    }


    private void Update() {
        if (!animating)
            return;

        // Example: with a duration of 0.5, a 0.1 s frame adds 0.2 to phase.
        phase += Time.unscaledDeltaTime / duration;

        Refresh(phase);

        if (InvokeChildsAnimation) {
            scheduler.OnPhase(phase);
        }

        if (phase >= 1f) {
            if (loop) {
                // Subtracting 1 keeps the overshoot, so 1.05 becomes 0.05 and the looping speed
                // stays steady.
                phase--;
            }
            else {
                OnAnimationEnd();
                animating = false;
            }
        }
    }

    private void Refresh(float phase) {
        Calculate(reverse ? 1f - phase : phase);
    }

    private IEnumerator StartAnimationWithDelay() {
        yield return new WaitForSeconds(delay);

        animating = true;
        scheduler.OnPhase(phase);
    }

    private void TryRegister() {
        if (IsScheduled) {
            registerTo.GetScheduler()
                      .Register(this, startInSupervisorPhase);
        }
    }



    protected abstract void Calculate(float phase);
}
