/*
 * Dims the stadium backdrop while a dunk is in progress and restores it afterwards. Init stores
 * delegates for the player state and dunk factor, and Update polls them every frame. On the first
 * frame of a qualifying dunk it alerts each tribune people manager, darkens the billboards through
 * the stadium customizer and starts a coroutine that tints every tribune controller. A later
 * landing, ragdoll or finish runs the reverse. Restart must run before any of this, because it
 * builds the manager and billboard lists that the handlers and session calls iterate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BackgroundColorsManager : MonoBehaviour
{
	/// <summary>
	/// Every entry gets the same tint from the coroutine, so entry 0 alone is read as the current
	/// tint when restoring.
	/// </summary>
	[SerializeField]  private TribuneController[] tribuneController;
	[SerializeField]  private StadiumCustomizer stadiumCustomizer;
	[SerializeField]  private float fansDarkMultipler;
	[SerializeField]  private float billboardDarkMultipler;
	[SerializeField]  private Transform[] transformsWithScripts;
	[SerializeField]  private AnimationCurve darkeningCurve;
	[SerializeField]  private AnimationCurve darkeingFlippedCurve;

	[SerializeField]  private float darkeningDuration = 0.5f;

	/// <summary>
	/// Filled by Restart from the children of transformsWithScripts; stays null until Restart runs.
	/// </summary>
	private List<TribunePeopleManager> tribuneManagers;
	private PlayerMoveManager.GetDunkFactorDelegate getDunkFactor;
	private PlayerStateManager.GetCurrentStateDelegate getCurrentPlayerState;
	private PlayerTransform playerTr;
	private CameraController cameraController;
	/// <summary>
	/// Records the last dunk transition handled, so each branch in Update fires once per transition
	/// rather than every frame the state holds.
	/// </summary>
	private PlayerState prevState;
	private List<BillboardNode> billboardNodes;
	private bool isInMenu;
	private LevelDB levelDB;
	private StadiumInfo stadiumInfo;
	/// <summary>
	/// True only between a darkening start and its restore, so a landing or finish without a
	/// darkening does not restore colours.
	/// </summary>
	private bool working;


	public void Init(LevelDB levelDB, CameraController cameraController, PlayerMoveManager.GetDunkFactorDelegate getDunkFactorCallback, PlayerStateManager.GetCurrentStateDelegate getCurrentPlayerState, PlayerTransform playerTr, StadiumInfo stadiumInfo)
	{
		this.levelDB = levelDB;
		this.cameraController = cameraController;

		getDunkFactor = getDunkFactorCallback;
		this.getCurrentPlayerState = getCurrentPlayerState;
		this.playerTr = playerTr;
		this.stadiumInfo = stadiumInfo;
	}

	void Update()
	{
		// The darkening needs all three conditions: a fresh DunkStart, a dunk factor above 0.3 at
		// the player position, and the last stadium section. A dunk that fails any of them leaves
		// working false, so its end restores nothing.
		if(getCurrentPlayerState() == PlayerState.DunkStart && prevState != PlayerState.DunkStart && getDunkFactor(playerTr.position) > 0.3f
			&& stadiumInfo.IsLastSectionOnStadium())
		{
			prevState = PlayerState.DunkStart;
			OnDunkStarted();
			working = true;
		}
		else if((getCurrentPlayerState() == PlayerState.DunkLanding || getCurrentPlayerState() == PlayerState.RagDoll) &&  prevState == PlayerState.DunkStart && working)
		{
			// Both a landing and a ragdoll count as a failed dunk, but only when the tracked state
			// is still DunkStart.
			prevState = PlayerState.DunkLanding;
			OnDunkFailed();
			working = false;
		}
		else if(getCurrentPlayerState() == PlayerState.DunkFinish && prevState != PlayerState.DunkFinish && working)
		{
			// A finish restores the same colours as a failure; only the tribune people
			// notification differs.
			prevState = PlayerState.DunkFinish;
			OnDunkFinished();
			working = false;
		}
	}

	public void Restart()
	{
		// Clearing working and prevState lets the next session's first dunk trigger again.
		working = false;
		prevState = PlayerState.None;
		// The lists are rebuilt, not appended to, so repeated restarts do not add duplicate
		// managers or nodes.
		tribuneManagers = new List<TribunePeopleManager>();
		billboardNodes = new List<BillboardNode>();
		foreach(Transform tr in transformsWithScripts)
		{
			tribuneManagers.AddRange(tr.GetComponentsInChildren<TribunePeopleManager>());
			billboardNodes.AddRange(tr.GetComponentsInChildren<BillboardNode>());
		}
	}

	public void OnSessionEnded()
	{
		isInMenu = true;
		foreach(BillboardNode node in billboardNodes)
		{
			node.HideAds();
		}
	}

	public void OnGameStarted()
	{
		isInMenu = false;
		foreach(BillboardNode node in billboardNodes)
		{
			node.ShowAds();
		}
	}

	private void OnDunkStarted()
	{
		foreach(TribunePeopleManager tribune in tribuneManagers)
		{
			tribune.OnDunkStarted(cameraController);
		}

		// Billboards and fans fade from white to the level's darkening colour, each scaled by its
		// own multiplier.
		stadiumCustomizer.MakeDarkBillboards(Color.white, levelDB.GetDarkeingColor()*billboardDarkMultipler, darkeningDuration, 0, darkeningCurve);
		StartCoroutine(TribuneChangeColorCor(Color.white, levelDB.GetDarkeingColor()*fansDarkMultipler, darkeningDuration, 0, darkeningCurve));
	}

	private void OnDunkFailed()
	{
		// Stops a darkening that may still be running, so two coroutines never write the tint in
		// the same frame.
		StopAllCoroutines();
		foreach(TribunePeopleManager tribune in tribuneManagers)
		{
			tribune.OnDunkFailed();
		}

		// The restore starts from the customizer's current dark value and uses the flipped curve.
		stadiumCustomizer.MakeDarkBillboards(stadiumCustomizer.GetDarkMultipler(), Color.white, darkeningDuration, 0, darkeingFlippedCurve);
		// Starting from the live tint means a darkening cut short reverses from where it stopped
		// instead of jumping.
		StartCoroutine(TribuneChangeColorCor(tribuneController[0].TintColorMult, Color.white, darkeningDuration, 0, darkeingFlippedCurve));
	}

	private void OnDunkFinished()
	{
		StopAllCoroutines();
		foreach(TribunePeopleManager tribune in tribuneManagers)
		{
			tribune.OnDunkFinished();
		}

		stadiumCustomizer.MakeDarkBillboards(stadiumCustomizer.GetDarkMultipler(), Color.white, darkeningDuration, 0, darkeingFlippedCurve);
		StartCoroutine(TribuneChangeColorCor(tribuneController[0].TintColorMult, Color.white, darkeningDuration, 0, darkeingFlippedCurve));
	}

	

	private IEnumerator TribuneChangeColorCor(Color start, Color end, float duration, float delay, AnimationCurve curve)
	{
		yield return new WaitForSeconds(delay);
		float t = 0f;
		while(t <= 1f)
		{
			// Unscaled time keeps the fade at real-time speed even when the time scale is changed
			// during a dunk. With duration 0.5 at 60 fps, t grows by about 0.033 per frame, so the
			// loop takes roughly 30 frames.
			t += Time.unscaledDeltaTime / duration;
			foreach(TribuneController tr in tribuneController)
			{
				tr.TintColorMult = Color.Lerp(start, end, curve.Evaluate(t));
			}
			yield return 0;
		}

		yield return 0;
	}
}
