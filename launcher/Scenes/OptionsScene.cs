// OptionsScene: SFX toggle, restore purchases, rate us, back (opened over the main menu).
using UnityEngine;

static class OptionsSceneBuilder
{
    public static void Build()
    {
        var root = B.Go("OptionsScene");
        root.SetActive(false);
        var canvas = B.Go("Canvas", root.transform);
        B.Add<Canvas>(canvas);
        var controller = B.Add<OptionsController>(root);
        B.Set(B.Add<OptionsSceneManager>(root), "optionsController", controller);

        var sfx = B.Button("SFX", canvas.transform, controller.OnSFXButtonClick);
        var sfxButton = B.Add<SFXButton>(sfx.gameObject);
        B.Set(sfxButton, "sfxOn", B.Text("SFXOn", sfx.transform, "SFX ON").gameObject);
        B.Set(sfxButton, "sfxOff", B.Text("SFXOff", sfx.transform, "SFX OFF").gameObject);
        B.Set(controller, "sfxButton", sfxButton);
        // An iOS object: on Android purchases are restored when the store connects.
        var restore = B.Button("Restore", canvas.transform, controller.OnRestoreButtonClick).gameObject;
        B.Set(B.Set(B.Add<PlatformDependObject>(root), "iosObjects", new[] { restore }), "androidObjects", new GameObject[0]);
        B.Button("Rate", canvas.transform, controller.OnRateUsButtonClick);
        var back = B.Button("Back", canvas.transform, controller.OnBackButtonClick);
        B.Set(B.Add<BackButtonSupport>(back.gameObject), "button", back);
        var loading = B.Go("Loading", canvas.transform);
        B.Text("Spinner", loading.transform, "LOADING");
        loading.SetActive(false);
        B.Set(controller, "loading", loading);
        B.Set(controller, "ratioAdjuster", B.Set(B.Add<SceneRatioAdjuster>(root), "adjusters", new RatioAdjuster[0]));

        root.SetActive(true);
    }
}
