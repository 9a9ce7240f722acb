/*
 * Holds the scene names as constants, so loaders share one spelling. Each value has to match the
 * name of a scene in the build for loading by name to work.
 */
using UnityEngine.SceneManagement;

public class Scenes
{
    public const string GAME_SCENE = "GameScene";
    public const string MAIN_SCENE = "MainScene";
    public const string CONTINUE_SCENE = "ContinueScene";
    public const string PRIZE_MACHINE_SCENE = "PrizeMachineScene";
    public const string STORE_SCENE = "StoreScene";
    public const string OPTIONS_SCENE = "OptionsScene";
    public const string DIRECTOR_SCENE = "GameDirectorScene";
    public const string PLAYFAB_SCENE = "PlayFabScene";
    public const string PAUSE_SCENE = "PauseScene";
    public const string VIPEXPLAIN_SCENE = "VIPExplainScene";
}
