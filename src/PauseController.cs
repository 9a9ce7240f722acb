/*
 * Controls the pause screen. TurnOn shows the screen, disables input, marks gameplay off and eases
 * time scale to zero; OnBackToGame reverses all of this. A static instance lets TurnOnPause work
 * without a reference, so Init must run first. OnApplicationPause pauses only when pausing is
 * available and no tutorial is running.
 */
using UnityEngine;

public class PauseController : MonoBehaviour {

    private static bool IsPause = false;

    [SerializeField]
    private GameObject pauseScreen;

    private PlayerInput playerInput;
    public static bool IsPauseAvailable { get; set; }

    private static PauseController instance;

    public void Init(PlayerInput playerInput) {
        pauseScreen.SetActive(false);
        instance = this;
        this.playerInput = playerInput;
    }

    public void OnBackToGame() {
        pauseScreen.SetActive(false);
        IsPause = false;
        IsPauseAvailable = true;
        playerInput.IsEnable = true;
        CommonMethods.SetTimeScaleSmoothed(1f);
    }

    /// <summary>
    /// Restores time scale only if paused; the screen and input are left as they are.
    /// </summary>
    public void OnAbortSession() {
        if (IsPause) {
            IsPause = false;
            CommonMethods.SetTimeScaleSmoothed(1f);
        }
    }

    public static void TurnOnPause() {
        instance.TurnOn();
    }

    void OnApplicationPause(bool pause) {
        if (IsPauseAvailable && pause && !Tutorial.IsTutorial) {
            TurnOn();
        }
    }

    private void TurnOn() {
        pauseScreen.SetActive(true);
        // Blocks another pause until OnBackToGame sets this back to true.
        IsPauseAvailable = false;
        playerInput.IsEnable = false;
        GameplayManager.isInGameplay = false;
        IsPause = true;
        CommonMethods.SetTimeScaleSmoothed(0f);
    }

}
