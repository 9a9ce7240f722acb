// ContinueScene: after a crash, offers one continue (rewarded video, or free for a VIP) or going back to the menu.
// Buttons: "Continue" (normal look) / "VIPContinue" (VIP look) and "NoThanks".
using System.Collections.Generic;

static class ContinueSceneBuilder
{
    public static void Build()
    {
        var controller = B.Scene<ContinueSceneController, ContinueSceneManager>("ContinueScene", "continueSceneController", out var canvas);

        B.Text("ContinueTitle", canvas, "CONTINUE?");
        var normal = B.Button("Continue", canvas, controller.OnContinueButtonClick).gameObject;
        var vip = B.Button("VIPContinue", canvas, controller.OnContinueButtonClick).gameObject;
        B.Text("ContinueLabel", normal.transform, "WATCH VIDEO TO CONTINUE");
        B.Text("VIPContinueLabel", vip.transform, "CONTINUE (VIP)");
        var noThanks = B.Button("NoThanks", canvas, controller.OnNoThanksButtonClick);
        B.Set(B.Add<BackButtonSupport>(noThanks.gameObject), "button", noThanks);

        var skins = new SkinSelectorVIP.SkinSelectorVipInspector();
        B.Set(skins, "skins", new List<SkinSelectorVIP.SkinInfoVip> {
            new SkinSelectorVIP.SkinInfoVip { skinEnum = SkinSelectorVIP.PlayerAccount.Normal, skinObject = normal },
            new SkinSelectorVIP.SkinInfoVip { skinEnum = SkinSelectorVIP.PlayerAccount.Vip, skinObject = vip } });
        B.Set(controller, "continueButtonSkin", B.Set(B.Add<SkinSelectorVIP>(canvas.gameObject), "skinSelector", skins));
        B.Set(controller, "scoreText", B.Text("ContinueScore", canvas));
        controller.gameObject.SetActive(true);
    }
}
