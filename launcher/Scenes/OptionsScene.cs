// OptionsScene: SFX toggle, restore purchases, rate us, back (opened over the main menu).
using UnityEngine;

static class OptionsSceneBuilder
{
    public static void Build()
    {
        var controller = B.Scene<OptionsController, OptionsSceneManager>("OptionsScene", "optionsController", out var canvas);

        var sfx = B.Button("SFX", canvas, controller.OnSFXButtonClick);
        var sfxButton = B.Add<SFXButton>(sfx.gameObject);
        B.Set(sfxButton, "sfxOn", B.Text("SFXOn", sfx.transform, "SFX ON").gameObject);
        B.Set(sfxButton, "sfxOff", B.Text("SFXOff", sfx.transform, "SFX OFF").gameObject);
        B.Set(controller, "sfxButton", sfxButton);
        // An iOS object: on Android purchases are restored when the store connects.
        var restore = B.Button("Restore", canvas, controller.OnRestoreButtonClick).gameObject;
        B.Set(B.Set(B.Add<PlatformDependObject>(controller.gameObject), "iosObjects", new[] { restore }), "androidObjects", new GameObject[0]);
        B.Button("Rate", canvas, controller.OnRateUsButtonClick);
        var back = B.Button("Back", canvas, controller.OnBackButtonClick);
        B.Set(B.Add<BackButtonSupport>(back.gameObject), "button", back);
        B.Set(controller, "loading", B.Spinner(canvas));

        controller.gameObject.SetActive(true);
    }
}
