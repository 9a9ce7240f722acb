/*
 * Runs an event-driven tutorial. The first ejector jump disables input and, after firstStepDelay
 * seconds, shows the fall-down screen and pauses time; each trampoline jump does the same for the
 * dunk screen after dunkTutorialDelay. OnButtonClick hides both screens, resumes time and
 * re-enables input. A successful dunk ends the tutorial: it drops the ejector, trampoline and
 * dunk handlers, clears IsTutorial and saves the trampoline tutorial as complete.
 */
using UnityEngine;
using System.Collections;

public class TutorialV2 : Tutorial
{
    [SerializeField]
    private GameObject fallDownTutorial;
    [SerializeField]
    private GameObject dunkTutorial;
    [SerializeField]
    private float firstStepDelay;
    [SerializeField]
    private float dunkTutorialDelay;

    private bool fallDownTutorialComplete;
    private bool dunkTutorialComplete;

    public override void Init(PlayerInput playerInput)
    {
        base.Init(playerInput);

        PlayerController.OnJumpFromEjector += OnJumpFromEjector;
        PlayerController.OnJumpFromTrampoline += OnJumpFromTrampoline;
        PlayerController.OnDunk += OnDunk;
    }

    public void OnButtonClick()
    {
        CommonMethods.SetTimeScaleSmoothed(1f);

        fallDownTutorial.SetActive(false);
        dunkTutorial.SetActive(false);

        playerInput.IsEnable = true;
    }

    private void OnJumpFromEjector()
    {
        // fallDownTutorialComplete turns true only on a trampoline jump, so every ejector jump
        // before then shows the fall-down screen again.
        if (!fallDownTutorialComplete)
            StartCoroutine(WaitForFirstStep());
    }

    private void OnJumpFromTrampoline()
    {
        fallDownTutorialComplete = true;
        // Runs on every trampoline jump until a successful dunk unsubscribes this handler.
        StartCoroutine(WaitForDunkTutorial());
    }

    private void OnDunk(bool success)
    {
        if (success)
        {
            dunkTutorialComplete = true;
            EndTutorial();
        }
    }

    private void EndTutorial()
    {
        PlayerController.OnJumpFromEjector -= OnJumpFromEjector;
        PlayerController.OnJumpFromTrampoline -= OnJumpFromTrampoline;
        PlayerController.OnDunk -= OnDunk;

        IsTutorial = false;

        PlayerPrefsAdapter.TrampolinesTutorialComplete = true;
    }

    private IEnumerator WaitForFirstStep()
    {
        playerInput.IsEnable = false;

        float timer = 0f;

        while (timer <= firstStepDelay)
        {
            // Yielding before adding deltaTime makes the wait span at least one frame even with a
            // zero delay; the wait counts scaled time.
            yield return null;
            timer += Time.deltaTime;
        }

        fallDownTutorial.SetActive(true);
        CommonMethods.SetTimeScaleSmoothed(0f);
    }

    private IEnumerator WaitForDunkTutorial()
    {
        playerInput.IsEnable = false;

        float timer = 0f;

        while (timer <= dunkTutorialDelay)
        {
            yield return null;
            timer += Time.deltaTime;
        }

        dunkTutorial.SetActive(true);
        CommonMethods.SetTimeScaleSmoothed(0f);
    }
}
