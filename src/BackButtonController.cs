/*
 * Routes the Escape key. When pause is available outside the tutorial, Escape pauses; otherwise it
 * invokes the most recently registered back-button handler. Handlers add and remove themselves as
 * they are enabled and disabled, so the list's last entry is the newest enabled one.
 */
using System.Collections.Generic;
using System.Linq;
using SelbeDor.MicroAnalytics;
using JalvoVio;
using UnityEngine;

public class BackButtonController : Singleton<BackButtonController> {

    private List<BackButtonSupport> stack;


    protected override void Awakened() {
        base.Awakened();

        stack = new List<BackButtonSupport>();
    }

    public void Register(BackButtonSupport backButton) {
        stack.Add(backButton);
    }

    public void UnRegister(BackButtonSupport backButton) {
        BackButtonSupport removed = stack.LastOrDefault(x => x == backButton);
        if (removed != null) {
            stack.Remove(removed);
        }
    }


    private void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (PauseController.IsPauseAvailable && !Tutorial.IsTutorial) {
                PauseController.TurnOnPause();
            }
            else if (stack.Count > 0 &&
                     stack[stack.Count - 1].IsActiveAndEnabled){
                // Only the top entry is considered; if it is inactive, Escape does nothing and
                // does not fall through to older entries.
                stack[stack.Count - 1].Invoke();
            }
        }
    }
}
