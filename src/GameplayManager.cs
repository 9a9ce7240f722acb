/*
 * Runs gameplay sessions inside the game scene. Init wires the subsystems around one shared
 * ActionObjectsController and one SessionInfo, then calls Restart to put the scene into its menu
 * state. StartGame begins a run. A crash leads either to the continue scene or, through
 * EndSessionCor, to activation of the precached main scene followed by Restart. After the first
 * time, Restart may show an interstitial ad and defer DoRestart until the ad closes. The static
 * isInGameplay flag tracks whether a run is live, and each path that starts, resumes or ends a run
 * sets it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using JalvoVio;
using System;

public class GameplayManager : MonoBehaviour {


	[SerializeField] private PlayerController playerController;
	[SerializeField] private PlayerInput playerInput;
	[SerializeField] private LayerManager layerManager;
	[SerializeField] private SectionsSpawner levelSpawner;
	[SerializeField] private CameraController cameraController;
	[SerializeField] private ContinueManager continueManager;
	[SerializeField] private DunkTimeScaleController dunkTimeScaleController;
	[SerializeField] private ActionObjectsDB actionObjectsDB;
	[SerializeField] private LevelDB levelsDB;
	[SerializeField] private CoinsManager coinsManager;
	[SerializeField] private DunkMessagesManager dunkMessageSpawner;
	[SerializeField] private HUD HUD;
	[SerializeField] private TutorialSelector tutorialSelector;
	[SerializeField] private PauseController pauseController;
	[SerializeField] private SceneRatioAdjuster ratioAdjuster;
	[SerializeField] private Canvas hudCanvas;
	[SerializeField] private BackgroundColorsManager backgroundColorsManager;
	[SerializeField] private GameSceneToMainSceneAdjuster gameSceneToMainSceneAdjuster;
	[SerializeField] private TribuneController tribuneControllerFar;
	[SerializeField] private TribuneController tribuneControllerNear;
	[SerializeField] private FloorCollider floorCollider;

	private IGameSceneDirector director;
	private SessionInfo sessionInfo;
	/// <summary>
	/// Lets the Restart call from Init skip the interstitial, so an ad can only appear between
	/// sessions.
	/// </summary>
	private bool firstRestart = true;

	/// <summary>
	/// Static, so other code can read it without a reference; every start, continue, crash, abort
	/// and restart path rewrites it.
	/// </summary>
	public static bool isInGameplay = false;

	public void Init(IGameSceneDirector director)
	{
		LocalNotificationAdapter.Instance.InitizeNotification();
		
		this.director = director;
		sessionInfo = new SessionInfo();
		// A level is picked here and again on every DoRestart.
		levelsDB.SetCurrentLevel(RandomLevel());
		ratioAdjuster.Init();
		// One controller instance is shared by the player, the section spawner and the camera.
		ActionObjectsController ac = new ActionObjectsController();
		coinsManager.Init();
		dunkMessageSpawner.Init(hudCanvas);
		this.HUD.Init();
		pauseController.Init(playerInput);
		tutorialSelector.Init(playerInput);
		// OnPlayerCrash is handed to the player controller as its crash callback, which is how a
		// run ends.
		playerController.Init(ac, OnPlayerCrash, coinsManager, dunkMessageSpawner, sessionInfo, new PositionApprover(tutorialSelector.GetTutorial()));
		dunkTimeScaleController.Init(playerController.transform, playerController.GetDunkFactor, playerController.GetState, sessionInfo);
    	playerInput.Init(playerController);
		levelSpawner.Init(actionObjectsDB, levelsDB, playerController.transform, ac, playerController.GetOnNewSectionEnterCallback(), sessionInfo);
		cameraController.Init(playerController.GetVisualObjectTransform(), layerManager, playerController.GetDunkFactor, playerController.GetState, ac);
		// The layer manager needs the Camera component, so it is initialized after the camera
		// controller.
		layerManager.Init(cameraController.GetComponent<Camera>(), levelsDB);
		continueManager.Init();
		backgroundColorsManager.Init(levelsDB, cameraController, playerController.GetDunkFactor, playerController.GetState, playerController.GetVisualObjectTransform(), levelSpawner.GetStadiumInfoItf());
		gameSceneToMainSceneAdjuster.Init();
		floorCollider.Init(cameraController.GetComponent<Camera>());

		// Init ends in the same reset state a finished session reaches, with firstRestart still
		// true.
		Restart();
		SoundManager.Instance.PlayMenuMusic();

		// VIP accounts turn off full-screen ad support.
		AdAdapter.GetInstance().SupportFullScreen = !VIP.IsVIPAccount;
	}
	
	public void StartGameWithAd()
	{
		StartGame();
	}

	public void OnContinue()
	{
		HUD.Show();
		PauseController.IsPauseAvailable = true;
		playerInput.IsEnable = true;
		isInGameplay = true;
		playerController.OnContinue();
		layerManager.Continue();
		SoundManager.Instance.PlayCrowdMusic();
	}

	public void AbortSession()
	{
		isInGameplay = false;
		pauseController.OnAbortSession();
		// Precaching only when nothing is pending avoids starting a second async load of the main
		// scene.
		if(!director.IsMainScenePrecaching())
		{
			director.PrecacheMainScene();
		}
		// An abort skips the two-second crash delay.
		StartCoroutine(EndSessionCor(false));
	}

	public void OnBackFromPause()
	{
		isInGameplay = true;
		pauseController.OnBackToGame();
	}

	public void SetCameraState(bool state)
	{
		cameraController.gameObject.SetActive(state);
	}

	public void RefreshPlayerCharacter()
	{
		playerController.RefreshSkin();
	}

	private void StartGame()
	{
		// Incremented before the check below, so the first run ever sees the value 1.
		PlayerPrefsAdapter.TotalRunStartTimes++;
		HUD.Show();
		gameSceneToMainSceneAdjuster.OnGameStart();
		PauseController.IsPauseAvailable = true;
		playerController.StartGame();
		backgroundColorsManager.OnGameStarted();
		playerInput.IsEnable = true;
		isInGameplay = true;
		sessionInfo.Restart();

		// The tutorial runs only when a selector is assigned.
		if(tutorialSelector != null)
		{
			tutorialSelector.Run();
		}
		SoundManager.Instance.StopMenuMusicAndPlayAmbient();

		if(PlayerPrefsAdapter.TotalRunStartTimes == 1)
		{
			SelbeDor.Onboarding.FirstTimes.RunStarted.LogEvent();
		}
	}

	private LevelDB.LevelEnum RandomLevel()
	{
		Array values = Enum.GetValues(typeof(LevelDB.LevelEnum));
		System.Random random = new System.Random();
		// Next returns an index from 0 to Length minus 1. With four enum values, for example, it
		// picks index 0, 1, 2 or 3 with equal odds.
		return (LevelDB.LevelEnum)values.GetValue(random.Next(values.Length));
	}
	
	private void Restart()
	{
		if(!firstRestart)
		{
			AdAdapter adAdapter = AdAdapter.GetInstance();
			// An ad is shown only when one is ready and the account is not VIP; otherwise the
			// reset happens at once.
			if(adAdapter.IsInterstitialReady() && !VIP.IsVIPAccount)
			{
				SoundManager.Instance.MuteMusicWhenMinimised();
				// DoRestart is deferred until the interstitial closes.
				adAdapter.OnIntersistialClosed += DoRestart;
				adAdapter.ShowInterstitial();
			}
			else
			{
				DoRestart();
			}
		}
		else
		{
			DoRestart();
		}
	}

	private void DoRestart()
	{
		AdAdapter adAdapter = AdAdapter.GetInstance();
		// Removing the handler first means DoRestart runs once per ad, even if an ad was never
		// shown.
		adAdapter.OnIntersistialClosed -= DoRestart;
		SoundManager.Instance.UnmuteMusicWhenMaximised();
		HUD.Hide();
		gameSceneToMainSceneAdjuster.OnSessionEnd();
		levelsDB.SetCurrentLevel(RandomLevel());
		playerController.Restart();
		cameraController.Restart();
		floorCollider.Restart();
		continueManager.Restart();
		levelSpawner.Restart();
		layerManager.Restart();
		coinsManager.Restart();
		dunkMessageSpawner.Restart();
		// Restart must precede OnSessionEnded, because OnSessionEnded iterates the billboard list
		// that Restart rebuilds.
		backgroundColorsManager.Restart();
		backgroundColorsManager.OnSessionEnded();
		tribuneControllerFar.Restart();
		tribuneControllerNear.Restart();
		isInGameplay = false;
		firstRestart = false;
	}

	private void OnPlayerCrash()
	{
		HUD.Hide();
		PauseController.IsPauseAvailable = false;
		playerInput.IsEnable = false;
		isInGameplay = false;
		layerManager.Stop();
		levelSpawner.OnPlayerCrash();
		SoundManager.Instance.PlayOnMascotFail();
		SoundManager.Instance.StopCrowdMusic();
		// A crash offers the continue scene when available; otherwise the session ends after a
		// delay, with the main scene precached.
		if(continueManager.IsContinueAvailable())
		{
			StartCoroutine(LoadContinueSceneCor());
		}
		else
		{
			if(!director.IsMainScenePrecaching())
			{
				director.PrecacheMainScene();
			}

			StartCoroutine(EndSessionCor(true));
		}
	}

	private IEnumerator EndSessionCor(bool withDelay)
	{
		sessionInfo.RefreshTotalDistance();
		// Two unscaled seconds after a crash and none after an abort, so slowed time does not
		// stretch the wait.
		float endSessionDuration = withDelay ? 2 : 0;
		yield return CommonMethods.WaitForUnscaledSeconds(endSessionDuration);
		ReportDataAtEndOfRun();
		SoundManager.Instance.StopCrowdAmbientAndPlayMenuMusic();
		// Activation relies on the precache that both callers start before this coroutine.
		director.ActivateMainScene();
		Restart();
	}

	private IEnumerator LoadContinueSceneCor()
	{
		float endSessionDuration = 1.5f;
		yield return CommonMethods.WaitForUnscaledSeconds(endSessionDuration);
		director.LoadContinueScene();
		// The three-frame wait puts the main-scene precache after the continue scene request, and
		// the check below avoids a duplicate precache.
		yield return 0;
		yield return 0;
		yield return 0;
		if(!director.IsMainScenePrecaching())
		{
			director.PrecacheMainScene();
		}
	}

	public ISessionInfo GetSessionInfo()
	{
		return sessionInfo;
	}

	private void ReportDataAtEndOfRun()
	{
		SelbeDor.PlayerInfo.CharacterPlayed.CharacterPlayedLabel.LogEvent(PlayerPrefsAdapter.SelectedCharacter.ToString());
		SelbeDor.PlayerPerformance.Score.LogAll(sessionInfo.SessionScore);

		if(PlayerPrefsAdapter.TotalRunStartTimes == 1)
		{
			SelbeDor.Onboarding.FirstTimeScore.Score.LogEvent(sessionInfo.SessionScore);
		}
		// Milestone events fire only when the run count equals exactly 5, 10, 20 or 50; other
		// counts log nothing.
		switch(PlayerPrefsAdapter.TotalRunStartTimes)
		{
			case 5:
				SelbeDor.Onboarding.FirstTimes.RunsPassed5.LogEvent();
				break;
			case 10:
				SelbeDor.Onboarding.FirstTimes.RunsPassed10.LogEvent();
				break;
			case 20:
				SelbeDor.Onboarding.FirstTimes.RunsPassed20.LogEvent();
				break;
			case 50:
				SelbeDor.Onboarding.FirstTimes.RunsPassed50.LogEvent();
				break;
		}
	}
}
