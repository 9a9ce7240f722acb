// VIPExplainScene: what VIP gives, the buy button (billing) and back (opened over the main menu).

static class VIPExplainSceneBuilder
{
    public static void Build()
    {
        var controller = B.Scene<VIPExplainController, VIPExplainSceneManager>("VIPExplainScene", "vipExplainController", out var canvas);

        B.Text("Explain", canvas, "VIP: NO ADS, HALF PRICES, FREE VIDEO REWARDS");
        var buy = B.Button("BuyVIP", canvas, controller.OnBuyVipClick);
        B.Set(controller, "buyButton", buy.gameObject);
        var back = B.Button("Back", canvas, controller.OnBackButtonClick);
        B.Set(B.Add<BackButtonSupport>(back.gameObject), "button", back);
        B.Set(controller, "loading", B.Spinner(canvas));

        controller.gameObject.SetActive(true);
    }
}
