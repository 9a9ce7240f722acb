// PrizeMachineScene: the strip of locked mascots spins, the winner is unlocked and selected, then back to the store.
using UnityEngine;

static class PrizeMachineSceneBuilder
{
    public static void Build()
    {
        var root = B.Go("PrizeMachineScene");
        root.SetActive(false);
        var canvas = B.Go("Canvas", root.transform);
        B.Add<Canvas>(canvas);
        var controller = B.Add<PrizeMachineController>(root);
        B.Set(B.Add<PrizeMachineSceneManager>(root), "prizeMachineController", controller);

        var machine = B.Add<PrizeMachine>(B.Go("PrizeMachine", canvas.transform));
        B.Set(machine, "prizeItemPrefab", B.Prefab("PrizeItem", go => {
            var bounds = B.Add<RectTransform>(go);
            bounds.sizeDelta = new Vector2(300, 300);
            var item = B.Add<PrizeItemInteraction>(go);
            item.bounds = bounds;
            B.Set(item, "characterModel", StoreSceneBuilder.Skin(go));
        }));
        B.Set(machine, "content", B.Go("Content", machine.transform));
        B.Set(machine, "prizeItemSpacing", 20f);
        B.Set(machine, "itemAmmount", 40);
        B.Set(machine, "machineTime", 4f);
        B.Set(machine, "howManySpawn", 6);
        B.Set(machine, "selectedCurveOverTime", AnimationCurve.EaseInOut(0, 0, 1, 1));
        B.Set(machine, "snapCurve", AnimationCurve.Constant(0, 1, 0));
        B.Set(machine, "prizeMachineClip", B.Clip("PrizeMachineTick"));
        B.Set(machine, "audioSource", B.Add<AudioSource>(machine.gameObject));
        B.Set(controller, "prizeMachine", machine);
        B.Set(controller, "ratioAdjuster", B.Set(B.Add<SceneRatioAdjuster>(root), "adjusters", new RatioAdjuster[0]));
        // No way out while it spins: it returns to the store by itself.
        B.Set(B.Add<BackButtonSupport>(root), "action", 2);

        root.SetActive(true);
    }
}
