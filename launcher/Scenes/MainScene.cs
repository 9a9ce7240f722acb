// MainScene: the menu over the court. Coins, BEST and last score, Start/Store/Options/VIP/Leaderboards, the trick
// unlock timer and the video gift.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

static class MainSceneBuilder
{
    public static void Build()
    {
        // The out value ui is the parent of every UI group made below, so this call has to come
        // first.
        var controller = B.Scene<MainSceneController, MainSceneManager>("MainScene", "mainSceneController", out var ui);
        var root = controller.gameObject;

        var scores = B.Add<MainSceneScoreAndCoins>(B.Go("ScoreAndCoins", ui));
        B.Set(scores, "coinsValue", B.FontText("Coins", scores.transform));
        B.Set(scores, "highScoreValue", B.FontText("Best", scores.transform));
        B.Set(scores, "lastScoreValue", B.FontText("LastScore", scores.transform));

        var buttons = B.Go("Buttons", ui);
        B.Button("Start", buttons.transform, controller.OnStartButtonClick);
        var store = B.Button("Store", buttons.transform, controller.OnStoreButtonClick);
        var options = B.Button("Options", buttons.transform, controller.OnOptionsButtonClick);
        var vip = B.Button("VIP", buttons.transform, controller.OnVIPExplainButtonClick);
        B.Button("Leaderboards", buttons.transform, controller.OnLeaderboardsButtonClick);
        // The NoAds button is made without a handler because its handler belongs to the
        // NoAdsButton added to that same object, so the listener is attached on the next line,
        // once that component exists.
        var noAds = B.Add<NoAdsButton>(B.Button("NoAds", buttons.transform, null).gameObject);
        noAds.GetComponent<Button>().onClick.AddListener(noAds.OnNoAdsButtonClick);
        B.Set(noAds, "loading", B.Spinner(ui));
        // Android back on the menu leaves the game.
        B.Set(B.Add<BackButtonSupport>(buttons), "action", 1);

        // The blink goes on the Store button's own object and loops with a 0.8 duration.
        var storeBlink = B.Add<StoreButtonBlink>(store.gameObject);
        B.Set(storeBlink, "animation", Anim(store.gameObject, 0.8f, loop: true));

        var upper = B.Go("UpperMenu", ui);
        var upperAnimations = B.Add<MainSceneUpperMenuAnimation>(upper);
        // The enter animation is kept in a variable because it is also one of the two scene
        // animations given to the controller further down; the exit uses the same 0.4 duration,
        // reversed.
        var enter = Anim(upper, 0.4f);
        B.Set(upperAnimations, "enterAnimation", enter);
        B.Set(upperAnimations, "exitAnimation", Anim(upper, 0.4f, reverse: true));
        var menu = B.Add<MainSceneUpperMenu>(upper);
        B.Set(menu, "animations", upperAnimations);
        B.Set(menu, "trickUnlocker", TrickUnlocker(upper.transform));
        B.Set(menu, "videoGift", VideoGift(upper.transform));

        B.Set(controller, "mainSceneScoreAndCoins", scores);
        B.Set(controller, "upperMenu", menu);
        var deactivator = B.Add<MainSceneObjectsDeactivator>(root);
        // Options and the VIP explanation both list the same two objects: the button row and the
        // upper menu.
        B.Set(deactivator, "objectToDeactivateInOptions", new List<GameObject> { buttons, upper });
        B.Set(deactivator, "objectToDeactivateInVIPExplain", new List<GameObject> { buttons, upper });
        B.Set(controller, "mainSceneObjectsDeactivator", deactivator);
        // The controller gets two scene animations in this order: the upper menu's 0.4 enter, then
        // a new 0.3 animation on the button row.
        B.Set(controller, "sceneAnimations", B.Set(B.Add<SceneCanvasAnimationsInitializer>(root), "animations",
            new BaseCanvasAnimation[] { enter, Anim(buttons, 0.3f) }));
        B.Set(controller, "storeButton", storeBlink);

        // The root is activated only after every part above is built and handed out.
        root.SetActive(true);
    }

    /// <summary>
    /// Each call adds a new CanvasScaleAnimation, so the upper menu ends up with two separate
    /// components, one for enter and one for exit.
    /// </summary>
    public static BaseCanvasAnimation Anim(GameObject go, float duration, bool loop = false, bool reverse = false)
    {
        var a = B.Add<CanvasScaleAnimation>(go);
        B.Set(a, "duration", duration);
        B.Set(a, "loop", loop);
        B.Set(a, "reverse", reverse);
        return a;
    }

    // A SkinSelectorVIP whose two looks (normal / VIP) are child objects.
    static SkinSelectorVIP VipSkin(GameObject go)
    {
        // There are two entries: Normal maps to a child named NormalSkin and Vip maps to a child
        // named VIPSkin, both created under the given object.
        var skins = new SkinSelectorVIP.SkinSelectorVipInspector();
        B.Set(skins, "skins", new List<SkinSelectorVIP.SkinInfoVip> {
            new SkinSelectorVIP.SkinInfoVip { skinEnum = SkinSelectorVIP.PlayerAccount.Normal, skinObject = B.Go("NormalSkin", go.transform) },
            new SkinSelectorVIP.SkinInfoVip { skinEnum = SkinSelectorVIP.PlayerAccount.Vip, skinObject = B.Go("VIPSkin", go.transform) } });
        return B.Set(B.Add<SkinSelectorVIP>(go), "skinSelector", skins);
    }

    static NewTrickUnlocker TrickUnlocker(Transform parent)
    {
        var go = B.Go("TrickUnlocker", parent);
        var unlocker = B.Add<NewTrickUnlocker>(go);
        // Five values are listed in ascending order.
        B.Set(unlocker, "nextTrickUnlockTime", new List<float> { 1, 5, 15, 30, 60 });
        var timerSkin = B.Go("TimerSkin", go.transform);
        var soon = B.Go("NewTricksSoon", go.transform);
        // The "NEW DUNKS SOON" object starts inactive, while the timer skin stays active.
        soon.SetActive(false);
        B.Text("Soon", soon.transform, "NEW DUNKS SOON");
        B.Set(unlocker, "timerSkin", timerSkin);
        B.Set(unlocker, "newTricksSoon", soon);
        var timer = B.Go("Timer", timerSkin.transform);
        B.Set(unlocker, "timeToNextTrickText", B.FontText("TimeToNextDunk", timer.transform));
        B.Set(unlocker, "progressBarFill", B.Add<Image>(B.Go("ProgressBar", timer.transform)));
        // The timer is the only entry in this array.
        B.Set(unlocker, "timerObjects", new[] { timer });
        var ready = B.Go("DunkReady", timerSkin.transform);
        B.Text("Ready", ready.transform, "NEW DUNK READY");
        B.Set(unlocker, "dunkReady", ready);
        B.Set(unlocker, "dunkName", ShadowText("NextDunk", timerSkin.transform));

        // RightContent is a private nested class with a private enum: built by reflection.
        var rcType = typeof(NewTrickUnlocker).GetNestedType("RightContent", System.Reflection.BindingFlags.NonPublic);
        // The nested type cannot be named in code, so List of it is built with MakeGenericType and
        // filled through IList. If the nested type were not found, rcType would be null and
        // MakeGenericType would throw.
        var rightContent = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(rcType));
        var count = B.Go("UnlockedDunksCount", timerSkin.transform);
        B.Set(unlocker, "tricksAmountText", B.FontText("UnlockedDunks", count.transform));
        var claim = B.Button("Claim", timerSkin.transform, unlocker.OnClaimButtonClick).gameObject;
        var video = B.Button("SkipVideo", timerSkin.transform, unlocker.OnVideoButtonClick).gameObject;
        VipSkin(video);
        // The ints 0, 1 and 2 are paired with the unlocked-count object, the Claim button and the
        // SkipVideo button, and are passed as the values for the private enum.
        foreach (var (type, holder) in new[] { (0, count), (1, claim), (2, video) })
        {
            // Passing true lets Activator use a non-public parameterless constructor.
            var rc = Activator.CreateInstance(rcType, true);
            B.Set(rc, "type", type);
            B.Set(rc, "holder", holder);
            rightContent.Add(rc);
        }
        B.Set(unlocker, "rightContent", rightContent);

        var unlockedGo = B.Go("DunkUnlocked", go.transform);
        var unlockedAnimation = B.Add<DunkUnlockedAnimation>(unlockedGo);
        B.Set(unlockedAnimation, "dunkName", ShadowText("UnlockedDunk", unlockedGo.transform));
        B.Set(unlocker, "dunkUnlockedAnimation", unlockedAnimation);

        // The RateMe object hangs under parent rather than under the unlocker and is turned off
        // after its button is built. Its RateMeController sits on the unlocker's own object.
        var rateGo = B.Go("RateMe", parent);
        var rateMe = B.Add<RateMe>(rateGo);
        B.Button("Rate", rateGo.transform, rateMe.OnButtonClick);
        rateGo.SetActive(false);
        B.Set(unlocker, "rateMe", B.Set(B.Add<RateMeController>(go), "rateMe", rateMe));
        return unlocker;
    }

    /// <summary>
    /// Builds the gift button, its coin amount text, a VIP skin and a coin animation that flies
    /// toward a separate target.
    /// </summary>
    static VideoGift VideoGift(Transform parent)
    {
        var go = B.Go("VideoGift", parent);
        var gift = B.Add<VideoGift>(go);
        B.Button("Gift", go.transform, gift.OnButtonClick);
        B.Set(gift, "ammountText", B.FontText("GiftCoins", go.transform));
        B.Set(gift, "skinSelector", VipSkin(B.Go("GiftSkin", go.transform)));
        // The name "useRemoteVideoColldownIfVIP" is used exactly as it is spelled.
        B.Set(gift, "useRemoteVideoColldownIfVIP", true);
        var animation = B.Add<VideoGiftAnimation>(B.Go("GiftCoinsAnimation", go.transform));
        B.Set(animation, "prefab", B.Prefab("GiftCoin", c => B.Add<Image>(c)));
        // The curve runs linearly from (0,0) to (1,1).
        B.Set(animation, "velocityCurve", AnimationCurve.Linear(0, 0, 1, 1));
        // The target is a sibling of the gift under parent, placed at local position (-300, 400,
        // 0) relative to parent.
        var target = B.Go("CoinsTarget", parent);
        target.transform.localPosition = new Vector3(-300, 400, 0);
        B.Set(animation, "target", target.transform);
        B.Set(gift, "animation", animation);
        return gift;
    }

    /// <summary>
    /// Makes one object holding two texts; for example "NextDunk" gets a text child named NextDunk
    /// and a shadow child named NextDunkShadow.
    /// </summary>
    static CustomTextWithShadow ShadowText(string name, Transform parent)
    {
        var go = B.Go(name, parent);
        var t = B.Add<CustomTextWithShadow>(go);
        B.Set(t, "text", B.Text(name, go.transform));
        B.Set(t, "shadow", B.Text(name + "Shadow", go.transform));
        return t;
    }
}
