/*
 * Hides the listed objects while in the menu and shows them during play. Init and OnSessionEnd
 * deactivate every entry, and OnGameStart reactivates them.
 */
using UnityEngine;

public class GameSceneToMainSceneAdjuster : MonoBehaviour {

    [SerializeField]
    private GameObject[] objectsToTurnOffInMenu;


    public void Init() {
        TurnOff();
    }

    public void OnGameStart() {
        TurnOn();
    }

    public void OnSessionEnd() {
        TurnOff();
    }

    private void TurnOff() {
        foreach (GameObject o in objectsToTurnOffInMenu) {
            o.SetActive(false);
        }
    }

    private void TurnOn() {
        foreach (GameObject o in objectsToTurnOffInMenu) {
            o.SetActive(true);
        }
    }

}
