// VIPExplainScene: what VIP gives, the buy button (billing) and back (opened over the main menu).
using UnityEngine;

static class VIPExplainSceneBuilder
{
    public static void Build()
    {
        var root = B.Go("VIPExplainScene");
        root.SetActive(false);
        var canvas = B.Go("Canvas", root.transform);
        B.Add<Canvas>(canvas);
        var controller = B.Add<VIPExplainController>(root);
        B.Set(B.Add<VIPExplainSceneManager>(root), "vipExplainController", controller);

        B.Text("Explain", canvas.transform, "VIP: NO ADS, HALF PRICES, FREE VIDEO REWARDS");
        var buy = B.Button("BuyVIP", canvas.transform, controller.OnBuyVipClick);
        B.Set(controller, "buyButton", buy.gameObject);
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
