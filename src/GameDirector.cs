/*
 * Drives the game's additive scene flow. On enable it initializes the databases and loads the
 * PlayFabScene, whose manager later calls LoadGameFirstTime to load the gameplay and main scenes.
 * Most transitions follow one pattern: subscribe a one-shot handler to the target manager's static
 * OnEnter event, load the scene additively, then in the handler unsubscribe, unload the scene
 * being left and Init the new manager with this object as director. The game scene is never
 * unloaded here. Main, store, prize machine, options, VIP explain and continue scenes come and go
 * alongside it, linked through the cached manager references.
 */
using UnityEngine;

public class GameDirector : MonoBehaviour, IGameSceneDirector, IMainSceneDirector, IStoreSceneDirector, IOptionsSceneDirector, IPrizeMachineSceneDirector, IContinueSceneDirector, IPlayFabSceneDirector, IVIPExplainSceneDirector
{
	[SerializeField]  private SceneLoader sceneLoader;
	[SerializeField]  private DBsInitializer dbsInitializer;

	/// <summary>
	/// Set only when the game scene enters; StartGame, continue, abort and every session-info
	/// lookup dereference it, so they require the game scene to be loaded first.
	/// </summary>
	private GameSceneManager gameSceneManager;
    /// <summary>
    /// Replaced on each main scene entry, so options and VIP explain callbacks always reach the
    /// live main scene.
    /// </summary>
    private MainSceneManager mainSceneManager;

	private void OnEnable()
	{
		dbsInitializer.Init();
		LoadPlayFabScene();
	}

	private void LoadPlayFabScene()
	{
		PlayFabSceneManager.OnEnter += OnPlayFabSceneLoaded;
		sceneLoader.LoadSceneAdditive("PlayFabScene");
	}

	private void  OnPlayFabSceneLoaded(PlayFabSceneManager playFabSceneManager)
	{
		// Unsubscribing first keeps a later entry of the same scene from re-running this handler.
		PlayFabSceneManager.OnEnter -= OnPlayFabSceneLoaded;
		playFabSceneManager.Init(this);
	}

	private void LoadMainSceneFirstTime()
	{
		MainSceneManager.OnEnter += OnMainSceneLoaded;
		sceneLoader.LoadSceneAdditive("MainScene");
	}

	private void LoadGameplaySceneFirstTime()
	{
		GameSceneManager.OnEnter += OnGameSceneLoaded;
		sceneLoader.LoadSceneAdditive("GameScene");
	}

	private void OnMainSceneLoaded(MainSceneManager mainSceneManager)
	{
		MainSceneManager.OnEnter -= OnMainSceneLoaded;
		// First launch passes true, true and no session info. Entry from gameplay passes true,
		// false with the game's session info, and entry from the store passes false, false, null.
		mainSceneManager.Init(this, true, true, null);
        this.mainSceneManager = mainSceneManager;
	}

	private void OnGameSceneLoaded(GameSceneManager gameSceneManager)
	{
		GameSceneManager.OnEnter -= OnGameSceneLoaded;
		// The PlayFabScene stays loaded until the game scene has entered.
		sceneLoader.UnloadScene("PlayFabScene");
		this.gameSceneManager = gameSceneManager;
		this.gameSceneManager.Init(this);
	}

	void IGameSceneDirector.PrecacheMainScene()
	{
		// Loads in the background without activating; ActivateMainScene later finishes the
		// operation that sceneLoader tracks.
		sceneLoader.LoadSceneAdditiveAsync("MainScene");
	}

	bool IGameSceneDirector.IsMainScenePrecaching()
	{
		return sceneLoader.IsAsyncOperationPending();
	}

	void IGameSceneDirector.ActivateMainScene()
	{
		// A missing precache is only logged; activation is still attempted.
		if(!sceneLoader.IsAsyncOperationPending())
		{
			Debug.LogError("Main Scene is not loading");
		}

		// Subscribing before activation puts the handler in place before the main scene's manager
		// raises OnEnter.
		MainSceneManager.OnEnter += OnMainSceneLoadedFromGameplay;
		sceneLoader.ActivateLastAsyncOperation();
	}

    void IGameSceneDirector.LoadContinueScene()
    {
        ContinueSceneManager.OnEnter += OnContinueSceneLoaded;
        sceneLoader.LoadSceneAdditive("ContinueScene");
    }

	private void OnMainSceneLoadedFromGameplay(MainSceneManager mainSceneManager)
	{
		MainSceneManager.OnEnter -= OnMainSceneLoadedFromGameplay;
		// Hands the main scene the finished session's data from the game scene.
		mainSceneManager.Init(this, true, false, gameSceneManager.GetSessionInfo());
        this.mainSceneManager = mainSceneManager;
	}
	
	private void OnContinueSceneLoaded(ContinueSceneManager continueSceneManager)
	{
		ContinueSceneManager.OnEnter -= OnContinueSceneLoaded;
		continueSceneManager.Init(this, gameSceneManager.GetSessionInfo());
	}
	
	void IMainSceneDirector.StartGame()
	{
		// The main scene is unloaded before the run starts, because gameplay runs with only the
		// game scene beneath.
		sceneLoader.UnloadScene("MainScene");
		gameSceneManager.StartGame();
	}

	void IMainSceneDirector.OpenStore()
	{
		StoreSceneManager.OnEnter += OnStoreLoadedFromMain;
		sceneLoader.LoadSceneAdditive("StoreScene");
	}

	void IMainSceneDirector.OpenOptions()
	{
		OptionsSceneManager.OnEnter += OnOptionsLoadedFromMain;
		sceneLoader.LoadSceneAdditive("OptionsScene");
	}

	void IMainSceneDirector.OpenVIPExplain()
	{
		VIPExplainSceneManager.OnEnter += OnVIPExplainLoadedFromMain;
		sceneLoader.LoadSceneAdditive("VIPExplainScene");
	}

	private void OnStoreLoadedFromMain(StoreSceneManager storeSceneManager)
	{
		StoreSceneManager.OnEnter -= OnStoreLoadedFromMain;
		// The main scene is dropped only after the store has entered, and the store replaces it.
		sceneLoader.UnloadScene("MainScene");
		storeSceneManager.Init(this);
	}

	private void OnOptionsLoadedFromMain(OptionsSceneManager optionsSceneManager)
	{
		OptionsSceneManager.OnEnter -= OnOptionsLoadedFromMain;
		optionsSceneManager.Init(this);
		// Options opens over the main scene, which stays loaded and is told so it can react.
		mainSceneManager.OnOptionsSceneEnter();
	}

	private void OnVIPExplainLoadedFromMain(VIPExplainSceneManager vipExplainSceneManager)
	{
		VIPExplainSceneManager.OnEnter -= OnVIPExplainLoadedFromMain;
		vipExplainSceneManager.Init(this);
		mainSceneManager.OnVIPExplainSceneEnter();
	}

	void IStoreSceneDirector.BackToMainScene()
	{
		MainSceneManager.OnEnter += OnMainSceneLoadedFromStore;
        sceneLoader.LoadSceneAdditive("MainScene");
	}

    void IStoreSceneDirector.OpenPrizeMachine()
    {
        PrizeMachineSceneManager.OnEnter += OnPrizeMachineSceneLoaded;
        sceneLoader.LoadSceneAdditive("PrizeMachineScene");
    }

    private void OnMainSceneLoadedFromStore(MainSceneManager mainSceneManager)
    {
        MainSceneManager.OnEnter -= OnMainSceneLoadedFromStore;
        // Returning from the store unloads it, informs the game scene, then re-initializes the
        // reloaded main scene.
        sceneLoader.UnloadScene("StoreScene");
		gameSceneManager.OnExitFromStore();
        mainSceneManager.Init(this, false, false, null);
        this.mainSceneManager = mainSceneManager;
    }

    private void OnPrizeMachineSceneLoaded(PrizeMachineSceneManager prizeMachineSceneManager)
    {
        PrizeMachineSceneManager.OnEnter -= OnPrizeMachineSceneLoaded;
        // The prize machine replaces the store, and BackToStore reloads the store later.
        sceneLoader.UnloadScene("StoreScene");
        prizeMachineSceneManager.Init(this);
    }

	void IOptionsSceneDirector.BackToMainScene()
	{
		// Closing options only unloads the overlay and notifies the main scene, which was never
		// unloaded.
		sceneLoader.UnloadScene("OptionsScene");
		mainSceneManager.OnOptionsSceneExit();
	}

	void IVIPExplainSceneDirector.BackToMainScene()
	{
		sceneLoader.UnloadScene("VIPExplainScene");
		mainSceneManager.OnVIPExplainSceneExit();
	}

	void IPrizeMachineSceneDirector.BackToStore()
    {
        StoreSceneManager.OnEnter += OnStoreSceneLoadedFromPrizeMachine;
        sceneLoader.LoadSceneAdditive("StoreScene");
    }

    private void OnStoreSceneLoadedFromPrizeMachine(StoreSceneManager storeSceneManager)
    {
        StoreSceneManager.OnEnter -= OnStoreSceneLoadedFromPrizeMachine;
        sceneLoader.UnloadScene("PrizeMachineScene");
        storeSceneManager.Init(this);
    }

	void IContinueSceneDirector.ContinueGame()
	{
		sceneLoader.UnloadScene("ContinueScene");
		gameSceneManager.ContinueGame();
	}

	void IContinueSceneDirector.LoadMainScreen()
	{
		sceneLoader.UnloadScene("ContinueScene");
		// Leaving from the continue scene aborts the session in the game scene, which then returns
		// to the main scene itself.
		gameSceneManager.AbortSession();
	}

	void IPlayFabSceneDirector.LoadGameFirstTime()
	{
		// Both scenes load additively; the game scene's handler also unloads the PlayFabScene.
		LoadGameplaySceneFirstTime();
		LoadMainSceneFirstTime();
	}
}
