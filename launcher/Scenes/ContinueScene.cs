// ContinueScene: after a crash, offers one continue (rewarded video, or free for a VIP) or going back to the menu.
// Buttons: "Continue" (normal look) / "VIPContinue" (VIP look) and "NoThanks".
using System.Collections.Generic;
using UnityEngine;

static class ContinueSceneBuilder
{
    public static void Build()
    {
        var root = B.Go("ContinueScene");
        root.SetActive(false);
        var canvas = B.Go("Canvas", root.transform);
        B.Add<Canvas>(canvas);
        var controller = B.Add<ContinueSceneController>(root);
        B.Set(B.Add<ContinueSceneManager>(root), "continueSceneController", controller);

        B.Text("ContinueTitle", canvas.transform, "CONTINUE?");
        var normal = B.Button("Continue", canvas.transform, controller.OnContinueButtonClick).gameObject;
        var vip = B.Button("VIPContinue", canvas.transform, controller.OnContinueButtonClick).gameObject;
        B.Text("ContinueLabel", normal.transform, "WATCH VIDEO TO CONTINUE");
        B.Text("VIPContinueLabel", vip.transform, "CONTINUE (VIP)");
        B.Button("NoThanks", canvas.transform, controller.OnNoThanksButtonClick);

        var skins = new SkinSelectorVIP.SkinSelectorVipInspector();
        B.Set(skins, "skins", new List<SkinSelectorVIP.SkinInfoVip> {
            new SkinSelectorVIP.SkinInfoVip { skinEnum = SkinSelectorVIP.PlayerAccount.Normal, skinObject = normal },
            new SkinSelectorVIP.SkinInfoVip { skinEnum = SkinSelectorVIP.PlayerAccount.Vip, skinObject = vip } });
        B.Set(controller, "continueButtonSkin", B.Set(B.Add<SkinSelectorVIP>(canvas), "skinSelector", skins));
        B.Set(controller, "scoreText", B.Text("ContinueScore", canvas.transform));
        B.Set(controller, "ratioAdjuster", B.Set(B.Add<SceneRatioAdjuster>(root), "adjusters", new RatioAdjuster[0]));
        root.SetActive(true);
    }
}
