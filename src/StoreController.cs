/*
 * Runs the store scene: Init wires each panel to the character scroll, then starts the scroll with
 * the saved character and OnCharacterChanged as its callback. On each selection change the
 * controller shows customisation for an unlocked character or one unlock panel for a locked one.
 * It then refreshes the name, model and next-draw display, and saves the choice only when the
 * character is unlocked.
 */
using System.Linq;
using UnityEngine;

public class StoreController : MonoBehaviour
{
	private IStoreSceneDirector director;

	[SerializeField]
	private StoreNextDrawController nextDrawController;
	[SerializeField]
	private CharactersScroll scroll;
	[SerializeField]
	private CustomizationMenu customizationController;
	[SerializeField]
	private StoreIAPPanel iapPanel;
	[SerializeField]
	private CharacterForLikePanel likePanel;
	[SerializeField]
	private StoreYoutubePanel youtubePanel;
	[SerializeField]
	private GardaRenLikePanel gardaRenPanel;
	[SerializeField]
	private ReflectorsManager reflectors;
	[SerializeField]
	private MascotNameAdjuster mascotNameAdjuster;
	[SerializeField]
	private SceneRatioAdjuster ratioAdjuster;
	[SerializeField]
	private SceneCanvasAnimationsInitializer canvasAnimations;

	public void Init(IStoreSceneDirector director)
	{
		this.director = director;

		ratioAdjuster.Init();
		canvasAnimations.Init(true);
		nextDrawController.Init(director.OpenPrizeMachine, scroll);
		customizationController.Init(scroll);
		mascotNameAdjuster.Init();
		iapPanel.Init(scroll, scroll);
		youtubePanel.Init(scroll);
		gardaRenPanel.Init();
		likePanel.Init(scroll);

		// Started last, so a callback raised during the scroll's Init finds the panels already
		// initialised.
		scroll.Init(PlayerPrefsAdapter.SelectedCharacter, OnCharacterChanged);

		PlayerPrefsAdapter.StoreVisitedTimes++;
		// The first-visit event fires only when the counter reaches exactly 1.
		if (PlayerPrefsAdapter.StoreVisitedTimes == 1)
		{
			SelbeDor.Onboarding.FirstTimes.StoreVisited.LogEvent();
		}
	}

	public void OnBackButtonClick()
	{
		director.BackToMainScene();
	}

	public void OnChooseCharacterButtonClick()
	{
		// Going back happens only for an unlocked character; with a locked one the player stays in
		// the store.
		if (Singleton<PlayerData>.Instance.IsCharacterUnlocked(scroll.SelectedCharacterType))
		{
			OnBackButtonClick();
		}
	}

	private void OnCharacterChanged(StoreCharacter storeCharacter)
	{
		if (Singleton<PlayerData>.Instance.IsCharacterUnlocked(storeCharacter.Type))
		{
			iapPanel.Hide();
			likePanel.Hide();
			youtubePanel.Hide();
			customizationController.Show();
			reflectors.TurnOn(storeCharacter);
			if (storeCharacter.Type == CharactersInfoDB.Instance.GetGardaRenCharacter())
			{
				gardaRenPanel.Show();
			}
			else
			{
				gardaRenPanel.Hide();
			}
		}
		else
		{
			ManageRightPanel(storeCharacter.Type);
			customizationController.Hide();
			reflectors.TurnOff(storeCharacter);
		}

		mascotNameAdjuster.Refresh(storeCharacter.Type, false);
		customizationController.RefreshVisualModel(storeCharacter);
		nextDrawController.Refresh(storeCharacter.Type);

		if (Singleton<PlayerData>.Instance.IsCharacterUnlocked(storeCharacter.Type))
		{
			// Locked characters can be previewed but never become the saved selection.
			PlayerPrefsAdapter.SelectedCharacter = storeCharacter.Type;
		}
	}

	private void ManageRightPanel(CharacterType character)
	{
		// The checks run in order: the like character, then the GardaRen character, then any
		// character outside the total-dunks list gets the purchase panel. Characters in that list
		// show no panel.
		gardaRenPanel.Hide();

		if (character == CharactersInfoDB.Instance.GetCharacterForLike())
		{
			iapPanel.Hide();
			youtubePanel.Hide();
			likePanel.Show();
		}
		else if (character == CharactersInfoDB.Instance.GetGardaRenCharacter())
		{
			youtubePanel.Show();
			iapPanel.Hide();
			likePanel.Hide();
		}
		else if (!CharactersInfoDB.Instance.GetCharactersForTotalDunks().Contains(character))
		{
			likePanel.Hide();
			youtubePanel.Hide();
			iapPanel.Show();
		}
		else
		{
			iapPanel.Hide();
			likePanel.Hide();
			youtubePanel.Hide();
		}
	}
}
