/*
 * Runs a slideshow tutorial at the start of play. Run disables input, pauses time and opens the
 * first screen. Each screen shows a page counter and a circle that fills over minScreenDisplayTime
 * of real time before its tap-to-continue prompt appears. OnButtonClick hides all screens and
 * opens the next one, or after the last re-enables input, resumes time and hides the container. A
 * later successful dunk clears IsTutorial and saves the trampoline tutorial as complete.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TutorialV3 : Tutorial
{
    /// <summary>
    /// Filled with the one-based page and the step count, e.g. "2/4".
    /// </summary>
    private const string PAGE_FORMAT = "{0}/{1}";

    [SerializeField]
    private List<Step> steps;
    [SerializeField]
    private float minScreenDisplayTime;
    [SerializeField]
    private GameObject global;
    [SerializeField]
    private Text page;
    [SerializeField]
    private Image circle;

    private bool fallDownStepComplete;
    private bool dunkStepComplete;

    private int nextStep;

    public override void Init(PlayerInput playerInput)
    {
        base.Init(playerInput);

        PlayerController.OnJumpFromTrampoline += OnJumpFromTrampoline;
        PlayerController.OnDunk += OnDunk;
    }

    public override void Run()
    {
        base.Run();

        nextStep = 0;

        playerInput.IsEnable = false;
        CommonMethods.SetTimeScaleSmoothed(0f);
        RunNextStep();
    }

    public void OnButtonClick()
    {
        foreach (var screen in steps)
            screen.screen.SetActive(false);

        // nextStep already points past the screen just closed, because RunNextStep increments it
        // after showing.
        if (IsNextStepAvailable())
            RunNextStep();
        else
        {
            playerInput.IsEnable = true;
            CommonMethods.SetTimeScaleSmoothed(1f);

            global.SetActive(false);
        }
    }

    private bool IsNextStepAvailable() => nextStep < steps.Count;

    private void RunNextStep()
    {
        global.SetActive(true);
        steps[nextStep].screen.SetActive(true);
        steps[nextStep].tapToContinue.SetActive(false);

        StartCoroutine(ScreenDelayCor(steps[nextStep]));

        // Example: with three steps, the first screen reads "1/3" and nextStep becomes 1.
        page.text = string.Format(PAGE_FORMAT, nextStep + 1, steps.Count);
        nextStep++;
    }

    private IEnumerator ScreenDelayCor(Step step)
    {
        circle.fillAmount = 0f;

        float phase = 0f;

        while(phase <= 1f)
        {
            // Unscaled time keeps the fill running while Run holds the time scale at zero; with
            // minScreenDisplayTime 2, phase passes 1 after about 2 seconds.
            phase += Time.unscaledDeltaTime / minScreenDisplayTime;
            circle.fillAmount = phase;
            yield return 0;
        }

        // The loop can overshoot 1, so the circle is pinned exactly full.
        circle.fillAmount = 1f;

        step.tapToContinue.SetActive(true);
    }

    private void OnJumpFromTrampoline()
    {
        fallDownStepComplete = true;
    }

    private void OnDunk(bool success)
    {
        if (success)
        {
            dunkStepComplete = true;
            EndTutorial();
        }
    }

    private void EndTutorial()
    {
        PlayerController.OnJumpFromTrampoline -= OnJumpFromTrampoline;
        PlayerController.OnDunk -= OnDunk;

        IsTutorial = false;

        PlayerPrefsAdapter.TrampolinesTutorialComplete = true;
    }

    [System.Serializable]
    private class Step
    {
        public GameObject screen;
        public GameObject tapToContinue;
    }
}
