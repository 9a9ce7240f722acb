// StoreScene: the mascot carousel with next/previous, colours, and the right panel of the shown mascot (buy, like,
// YouTube, GardaRen), the prize machine draw or the dunk-count claim, choose and back (opened from the main menu).
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

static class StoreSceneBuilder
{
    public static void Build()
    {
        var controller = B.Scene<StoreController, StoreSceneManager>("StoreScene", "storeController", out var ui);
        var root = controller.gameObject;
        // The 1080x1920 reference resolution is a portrait 9:16 layout, and this same scaler is
        // handed to the carousel below.
        var scaler = B.Add<CanvasScaler>(ui.gameObject);
        scaler.referenceResolution = new Vector2(1080, 1920);

        var scroll = B.Add<CharactersScroll>(B.Go("Characters", ui));
        var buttons = B.Add<ScrollButtons>(B.Go("ScrollButtons", ui));
        B.Set(scroll, "canvasScaler", scaler);
        B.Set(scroll, "holder", B.Go("Holder", scroll.transform).transform);
        // The prefab is built once through the lambda as a StoreCharacter with a mascot model from
        // Skin and two shadow children; the carousel's field takes the StoreCharacter component
        // fetched back from it.
        B.Set(scroll, "characterPrefab", B.Prefab("StoreCharacter", go => {
            var character = B.Add<StoreCharacter>(go);
            B.Set(character, "characterModel", Skin(go));
            B.Set(character, "leftShadow", B.Go("LeftShadow", go.transform));
            B.Set(character, "rightShadow", B.Go("RightShadow", go.transform));
        }).GetComponent<StoreCharacter>());
        // A character change takes 0.3 s along a linear curve, so the movement is even from start
        // to end.
        B.Set(scroll, "scrollDuration", 0.3f);
        B.Set(scroll, "changeCharacterCurve", AnimationCurve.Linear(0, 0, 1, 1));
        B.Set(scroll, "buttons", buttons);
        // Next and previous each hold an On and an Off child, and ScrollButtons is given all four
        // of them.
        var next = B.Button("Next", buttons.transform, buttons.OnNextButtonClick).transform;
        var previous = B.Button("Previous", buttons.transform, buttons.OnPreviousButtonClick).transform;
        B.Set(buttons, "nextActiveSkin", B.Go("NextOn", next));
        B.Set(buttons, "nextInactiveSkin", B.Go("NextOff", next));
        B.Set(buttons, "previousActiveSkin", B.Go("PreviousOn", previous));
        B.Set(buttons, "previousInactiveSkin", B.Go("PreviousOff", previous));

        var customization = B.Add<CustomizationMenu>(B.Go("Customization", ui));
        // Each colour button calls its matching SetNext method on click and also hands its Image
        // to the menu.
        B.Set(customization, "bodyButton", B.Button("Body", customization.transform, customization.SetNextBodyColor).GetComponent<Image>());
        B.Set(customization, "wear1Button", B.Button("Wear1", customization.transform, customization.SetNextWear1Color).GetComponent<Image>());
        B.Set(customization, "wear2Button", B.Button("Wear2", customization.transform, customization.SetNextWear2Color).GetComponent<Image>());

        var iap = Panel<StoreIAPPanel>("IAPPanel", ui);
        B.Button("Buy", iap.transform, iap.OnIAPButtonClick);
        // The loading text sits directly under the canvas, not inside the IAP panel, so it can be
        // shown while that panel's object is inactive.
        var loading = B.Text("Loading", ui, "LOADING").gameObject;
        loading.SetActive(false);
        B.Set(iap, "loading", loading);
        var like = Panel<CharacterForLikePanel>("LikePanel", ui);
        B.Button("Like", like.transform, like.OnLikeButtonClick);
        var youtube = Panel<StoreYoutubePanel>("YoutubePanel", ui);
        B.Button("Youtube", youtube.transform, youtube.OnYoutubeButtonClick);
        var gardaRen = Panel<GardaRenLikePanel>("GardaRenPanel", ui);
        B.Button("GardaRen", gardaRen.transform, gardaRen.OnLikeButtonClick);

        var draw = B.Add<StoreNextDrawController>(B.Go("NextDraw", ui));
        var drawButton = B.Add<NextDrawButton>(B.Go("DrawButton", draw.transform));
        // The Draw button lives under MachineAvailable, a sibling of the not-enough-coins text, so
        // hiding that child also hides the button.
        var available = B.Go("MachineAvailable", drawButton.transform);
        B.Button("Draw", available.transform, drawButton.OnPrizeMachineButtonClick);
        B.Set(drawButton, "machineAvailable", available);
        B.Set(drawButton, "machineNotAvailable", B.Text("MachineNotAvailable", drawButton.transform, "NOT ENOUGH COINS").gameObject);
        var progressbar = B.Add<NextDrawProgressbar>(B.Go("DrawProgress", draw.transform));
        B.Set(progressbar, "progressBarFill", B.Add<Image>(B.Go("DrawProgressFill", progressbar.transform)));
        B.Set(progressbar, "fillAmountText", B.FontText("DrawCoins", progressbar.transform));
        var toNew = B.Go("NewMascots", draw.transform);
        // This button is wired to ScrollButtons, not to the draw controller whose object is its
        // parent.
        B.Button("ScrollToNew", toNew.transform, buttons.OnScrollToNewCharactersButtonClicked);
        var allUnlocked = B.Text("AllUnlocked", draw.transform, "NEW MASCOTS SOON").gameObject;
        var dunks = B.Add<CharacterForDunksInfo>(B.Go("DunksInfo", draw.transform));
        var notReached = B.Go("DunksNotReached", dunks.transform);
        var reached = B.Go("DunksReached", dunks.transform);
        // Claim can only be reached under DunksReached, and the needed-dunks text below is a child
        // of DunksNotReached, so it hides along with that object.
        B.Button("ClaimDunks", reached.transform, dunks.OnClaimButtonClicked);
        B.Set(dunks, "notAvailableCharacterInfo", notReached);
        B.Set(dunks, "availableCharacterInfo", reached);
        B.Set(dunks, "dunksCountText", B.FontText("DunksCount", dunks.transform));
        B.Set(dunks, "dunksCountInfoText", B.FontText("DunksNeeded", notReached.transform));
        B.Set(dunks, "progressbar", B.Add<Image>(B.Go("DunksProgress", dunks.transform)));
        B.Set(draw, "progressbar", progressbar);
        B.Set(draw, "button", drawButton);
        B.Set(draw, "clickToScrollToNewCharacters", toNew);
        B.Set(draw, "allCharactersUnlockedSkin", allUnlocked);
        B.Set(draw, "characterForDunksInfo", dunks);

        var names = B.Add<MascotNameAdjuster>(B.Go("MascotName", ui));
        B.Set(names, "mascotName", B.FontText("Mascot", names.transform));
        B.Set(names, "gardaRen", B.Add<Image>(B.Go("GardaRenLogo", names.transform)));
        var lights = B.Go("Lights", ui);
        var reflectors = B.Set(B.Add<ReflectorsManager>(lights), "lights", new[] { B.Go("LeftLight", lights.transform), B.Go("RightLight", lights.transform) });

        var choose = B.Button("Choose", ui, controller.OnChooseCharacterButtonClick);
        var back = B.Button("Back", ui, controller.OnBackButtonClick);
        // As in the other scenes, Back gets a BackButtonSupport that is given this same button.
        B.Set(B.Add<BackButtonSupport>(back.gameObject), "button", back);

        B.Set(controller, "nextDrawController", draw);
        B.Set(controller, "scroll", scroll);
        B.Set(controller, "customizationController", customization);
        B.Set(controller, "iapPanel", iap);
        B.Set(controller, "likePanel", like);
        B.Set(controller, "youtubePanel", youtube);
        B.Set(controller, "gardaRenPanel", gardaRen);
        B.Set(controller, "reflectors", reflectors);
        B.Set(controller, "mascotNameAdjuster", names);
        // The panels show and animate themselves: their animations get their schedulers from the initializer.
        var animations = new MonoBehaviour[] { customization, iap, like, youtube, gardaRen, draw }.Select(p => {
            var a = MainSceneBuilder.Anim(p.gameObject, 0.3f);
            B.Set(p, "animation", a);
            return a;
        }).ToArray();
        B.Set(controller, "canvasAnimations", B.Set(B.Add<SceneCanvasAnimationsInitializer>(root), "animations", animations));
        // This stays last, after every reference above is in place.
        root.SetActive(true);
    }

    /// <summary>
    /// Panels start inactive, so none shows until its own code turns it on; the method returns the
    /// component rather than its object.
    /// </summary>
    static T Panel<T>(string name, Transform parent) where T : Component
    {
        var go = B.Go(name, parent);
        go.SetActive(false);
        return B.Add<T>(go);
    }

    // A mascot model: PlayerCharacterSkin over a SkeletonAnimation (with its renderer), dressed from the DBs.
    public static PlayerCharacterSkin Skin(GameObject go)
    {
        // The skin component goes on the given object, while the Spine animation and its
        // MeshRenderer go on a child named Mascot; the prize machine builder reuses this for its
        // items.
        var model = B.Go("Mascot", go.transform);
        B.Add<MeshRenderer>(model);
        return B.Set(B.Add<PlayerCharacterSkin>(go), "skeletonAnimation", B.Add<SkeletonAnimation>(model));
    }
}
