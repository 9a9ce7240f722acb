/*
 * Starts the prize machine on Init. When it reports a won character, unlocks and selects it, logs
 * analytics and plays a sound, then returns to the store through the director.
 */
using SelbeDor.MicroAnalytics;
using static SelbeDor.PlayerInfo;


using UnityEngine;

public class PrizeMachineController : MonoBehaviour
{
    [SerializeField]
    private PrizeMachine prizeMachine;

    [SerializeField]
    private SceneRatioAdjuster ratioAdjuster;

    private IPrizeMachineSceneDirector director;

    public void Init(IPrizeMachineSceneDirector director)
    {
        this.director = director;

        ratioAdjuster.Init();
        prizeMachine.Init(OnPrizeMachineEnded);
        prizeMachine.StartPrizeMachine();
    }

    public void OnBackButtonClick()
    {
        director.BackToStore();
    }

    private void OnPrizeMachineEnded(CharacterType wonCharacter)
    {
        PlayerData.Instance.Unlock(wonCharacter);
        MicroAnalytics.LogEvent("PlayerInfo", "CharacterUnlocked", wonCharacter.ToString(), null);
        SoundManager.Instance.PlayMascotUnlocked();
        PlayerPrefsAdapter.SelectedCharacter = wonCharacter;

        // Logs the new unlocked count together with total play time rounded to whole minutes, e.g.
        // 90.6 minutes is logged as 91.
        CharacterUnlocked.CharacterUnlockedLabel.LogEvent(PlayerData.Instance.GetUnlockedCharactersCount(), Mathf.RoundToInt((float)PlayerPrefsAdapter.TotalGameplayTime.TotalMinutes));
        OnBackButtonClick();
    }
}
