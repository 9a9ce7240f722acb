// PrizeMachineScene: the strip of locked mascots spins, the winner is unlocked and selected, then back to the store.
using UnityEngine;

static class PrizeMachineSceneBuilder
{
    public static void Build()
    {
        var controller = B.Scene<PrizeMachineController, PrizeMachineSceneManager>("PrizeMachineScene", "prizeMachineController", out var canvas);

        var machine = B.Add<PrizeMachine>(B.Go("PrizeMachine", canvas));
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
        // No way out while it spins: it returns to the store by itself.
        B.Set(B.Add<BackButtonSupport>(controller.gameObject), "action", 2);

        controller.gameObject.SetActive(true);
    }
}
