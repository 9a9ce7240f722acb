// PlayFabScene: the cross-promo gate. Shows a downloaded full-screen promo, else goes straight on to the game.
using UnityEngine;
using UnityEngine.UI;

static class PlayFabSceneBuilder
{
    public static void Build()
    {
        var root = B.Go("PlayFabScene");
        root.SetActive(false);
        var manager = B.Add<PlayFabSceneManager>(root);
        var ads = B.Add<CustomAdsManager>(root);
        B.Set(ads, "playFabSceneManager", manager);

        var canvas = B.Go("Canvas", root.transform);
        B.Add<Canvas>(canvas);
        var fullScreenGo = B.Go("FullScreenAds", canvas.transform);
        B.Add<CanvasGroup>(fullScreenGo).alpha = 0;
        var fullScreen = B.Add<FullScreenCustomAdsManager>(fullScreenGo);
        var content = B.Go("Content", fullScreenGo.transform);
        content.SetActive(false);
        // Tapping the promo image opens its store page; Close goes on to the game.
        var image = B.Button("Promo", content.transform, fullScreen.StartGameOrStore).GetComponent<Image>();
        var close = B.Button("Close", content.transform, fullScreen.OnCloseAdsClick);
        B.Set(fullScreen, "customAdsManager", ads);
        B.Set(fullScreen, "adsImage", image);
        B.Set(fullScreen, "Content", content);
        B.Set(fullScreen, "playFabSceneManager", manager);
        B.Set(fullScreen, "backButton", close.transform);
        B.Set(B.Add<BackButtonSupport>(close.gameObject), "button", close);

        root.SetActive(true);
    }
}
