/*
 * Runs a step-by-step tutorial driven by player position. Run hides the HUD, disables input and
 * shows the first step. The game then passes the player's position through ControlPosition, which
 * clamps x at each step's trigger offset and pauses time to show the next step. OnButtonClick
 * resumes time and advances, ending the tutorial after the last step. Once the trampoline tutorial
 * is saved as complete, only steps from dunkTutorialIndex on are shown, and the dunk step opens on
 * the second trampoline jump.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialV1 : Tutorial
{
    /// <summary>
    /// Compared with the count of trampoline jumps since Restart: the second jump opens the dunk
    /// step.
    /// </summary>
    private const int TRAMPOLINE_BEFORE_DUNK_INDEX = 2;

    [SerializeField]
    private List<TutorialStep> steps;
    [SerializeField]
    private int dunkTutorialIndex;
    [SerializeField]
    private HUD hud;

    /// <summary>
    /// Kept in step with nextStep, so that nextStep is steps[nextStepIndex] and the step currently
    /// on screen sits one index earlier.
    /// </summary>
    private int nextStepIndex;
    private TutorialStep nextStep;

    private int trampolineIndex;

    public override void Init(PlayerInput playerInput)
    {
        base.Init(playerInput);
        PlayerController.OnJumpFromTrampoline += OnJumpFromTrampoline;

        foreach (var step in steps)
            step.visualObject.SetActive(false);
    }

    private void OnDestroy()
    {
        PlayerController.OnJumpFromTrampoline -= OnJumpFromTrampoline;
    }

    public override void Run()
    {
        base.Run();

        Restart();
        TryHideHUD();
        nextStepIndex = 0;
        StartWaitingForNextStep();
    }

    private void Restart()
    {
        trampolineIndex = 0;

        foreach (var step in steps)
        {
            step.visualObject.SetActive(false);

            foreach (var elem in step.autoRunAnimations)
                elem.Restart(true);
        }
    }

    private void OnJumpFromTrampoline()
    {
        trampolineIndex++;

        // Outside an active tutorial, any trampoline jump saves the trampoline tutorial as done.
        // During one, once that flag is saved, the second jump after Restart forces the HUD off,
        // freezes input and shows the step before dunkTutorialIndex.
        if (!IsTutorial)
            PlayerPrefsAdapter.TrampolinesTutorialComplete = true;
        else if (trampolineIndex == TRAMPOLINE_BEFORE_DUNK_INDEX && PlayerPrefsAdapter.TrampolinesTutorialComplete)
        {
            TryHideHUD(true);

            playerInput.IsEnable = false;
            // Example: with dunkTutorialIndex 3 this shows steps[2].
            ActivateStep(steps[dunkTutorialIndex - 1]);
        }
    }

    public void OnButtonClick()
    {
        nextStep.visualObject.SetActive(false);
        nextStepIndex++;

        CommonMethods.SetTimeScaleSmoothed(1f);

        if (nextStepIndex < steps.Count)
            StartWaitingForNextStep();
        else
            EndTutorial();
    }

    public Vector2 ControlPosition(Vector2 position)
    {
        // Reaching the trigger x either pauses on the next step and pins the player at that x, or,
        // when the step is skipped, advances at once as if the button were pressed.
        if (IsTutorial && position.x >= nextStep.xPlayerOffsetToTrigger)
        {
            OnPlayerIsOnNextStep();

            if (IsNextStepAvailable())
                return position.ChangeX(nextStep.xPlayerOffsetToTrigger);
            else
                OnButtonClick();
        }

        return position;
    }

    private void OnPlayerIsOnNextStep()
    {
        steps[nextStepIndex - 1].visualObject.SetActive(false);
        playerInput.IsEnable = true;

        if (IsNextStepAvailable())
        {
            CommonMethods.SetTimeScaleSmoothed(0f);
            ActivateStep(nextStep);
        }
    }

    private void StartWaitingForNextStep()
    {
        nextStep = steps[nextStepIndex];

        if (IsNextStepAvailable())
        {
            playerInput.IsEnable = false;
            ActivateStep(nextStep);
        }

        nextStepIndex++;

        // An odd last step has no partner: it stays nextStep, so its button ends the tutorial.
        if (nextStepIndex < steps.Count)
            nextStep = steps[nextStepIndex];
    }

    private void ActivateStep(TutorialStep step)
    {
        step.visualObject.SetActive(true);
        step.autoRunAnimations.ForEach(x =>
        {
            x.StartAnimation();
        });
    }

    /// <summary>
    /// True for every step until the trampoline tutorial is saved as complete, and after that only
    /// when nextStepIndex is at or beyond dunkTutorialIndex; with dunkTutorialIndex 3, indices 0 to
    /// 2 are skipped.
    /// </summary>
    private bool IsNextStepAvailable() => 
        !PlayerPrefsAdapter.TrampolinesTutorialComplete ||
        (PlayerPrefsAdapter.TrampolinesTutorialComplete && nextStepIndex >= dunkTutorialIndex);

    private void TryHideHUD(bool force = false)
    {
        // Without force, the HUD stays visible for players who already finished the trampoline
        // tutorial.
        if (!PlayerPrefsAdapter.TrampolinesTutorialComplete || force)
            hud.Hide();
    }

    private void EndTutorial()
    {
        IsTutorial = false;

        hud.Show();
    }

    [System.Serializable]
    private class TutorialStep
    {
        public GameObject visualObject;
        public float xPlayerOffsetToTrigger;
        public List<BaseCanvasAnimation> autoRunAnimations;
    }
}
