/*
 * Registers itself with BackButtonController while enabled and, when Escape reaches it, does one
 * of three things: clicks its button, quits the application, or nothing.
 */
using SelbeDor.MicroAnalytics;
using JalvoVio;
using UnityEngine;
using UnityEngine.UI;

public class BackButtonSupport : MonoBehaviour {

    public Button button;
    [SerializeField]
    private Action action;

    public bool IsActiveAndEnabled {
        get {
            // ButtonAction entries count as active only while their button is active and enabled;
            // ExitGame and DoNothing entries count as active while this component is. An active
            // DoNothing entry on top therefore swallows Escape.
            return 
                (button != null && 
                 button.isActiveAndEnabled) || 
                (action == Action.ExitGame && 
                 isActiveAndEnabled) || 
                (action == Action.DoNothing && 
                 isActiveAndEnabled);
        }
    }

    private void OnEnable() {
        Singleton<BackButtonController>.Instance.Register(this);
    }

    private void OnDisable() {
        Singleton<BackButtonController>.Instance.UnRegister(this);
    }

    public void Invoke() {
        switch (action) {
            case Action.ButtonAction:
                if (button != null && button.isActiveAndEnabled) {
                    button.onClick.Invoke();
                }
                break;
            case Action.ExitGame:
                // Lets the notification adapter and the event uploader, when present, run their
                // BeforeQuit work before Application.Quit, which has no effect in the editor.
                EventUploader eventUploader = FindObjectOfType<EventUploader>();
                if (Singleton<LocalNotificationAdapter>.Instance != null) {
                    Singleton<LocalNotificationAdapter>.Instance.BeforeQuit();
                }
                if (eventUploader != null) {
                    eventUploader.BeforeQuit();
                }
                Application.Quit();
                break;
            case Action.DoNothing:
                break;
            default:
                break;
        }
    }



    private enum Action {
        ButtonAction,
        ExitGame,
        DoNothing
    }
}
