/*
 * Drives the options screen. Init sets up the layout and shows the sound button from the saved SFX
 * preference. The button handlers go back through the director, toggle SFX, restore purchases or
 * open the app's store page.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class OptionsController : MonoBehaviour
{
    [SerializeField]
    private IOptionsSceneDirector director;

    [SerializeField]
    private SFXButton sfxButton;

    [SerializeField]
    private SceneRatioAdjuster ratioAdjuster;

    [SerializeField]
    private GameObject loading;

    public void Init(IOptionsSceneDirector director)
    {
        // Replaces whatever was serialized into the field.
        this.director = director;

        ratioAdjuster.Init();
        sfxButton.Init(PlayerPrefsAdapter.SFX);
    }

    public void OnBackButtonClick()
    {
        director.BackToMainScene();
    }

    public void OnSFXButtonClick()
    {
        // The preference is flipped first and the button is redrawn from the stored value, keeping
        // the two in step.
        PlayerPrefsAdapter.SFX = !PlayerPrefsAdapter.SFX;
        sfxButton.Refresh(PlayerPrefsAdapter.SFX);
    }

    public void OnRestoreButtonClick()
    {
        IAPManager manager = IAPManager.GetInstance();
        manager.SetLoadingObject(loading);
        manager.RestorePurchases();
    }

    public void OnRateUsButtonClick()
    {
        Application.OpenURL("market://details?id=com.example.mascotdunks");
    }
}
