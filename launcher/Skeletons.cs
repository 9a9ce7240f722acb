// Blank skeleton data for the builders: animation names with durations and bone offsets (no art).
using Spine.Unity;
using UnityEngine;

public static class Skeletons
{
    public const int DunkVariations = 6;

    // One skeleton shared by every mascot: what the player, store and prize machine play.
    public static SkeletonDataAsset Mascot()
    {
        var a = B.Asset<SkeletonDataAsset>("MascotSkeleton");
        foreach (var (name, duration) in new[] {
            ("idle1", 1f), ("run1", 0.6f), ("run2", 0.6f), ("run_trick1", 0.8f), ("first_jump", 0.5f),
            ("jump_up", 0.4f), ("jump_loop", 0.6f), ("air_trick1", 0.6f), ("jump_down", 0.4f), ("landing", 0.3f), ("empty", 0.1f) })
            a.animations.Add((name, duration));
        for (int i = 1; i <= DunkVariations; i++)
        {
            a.animations.Add(("dunk_start" + i, 0.5f));
            a.animations.Add(("dunk_finish" + i, 0.6f));
        }
        a.bones.Add(("head", new Vector2(0, 1.6f)));
        a.bones.Add(("body", new Vector2(0, 1f)));
        a.bones.Add(("forearm_L", new Vector2(-0.3f, 1.2f)));
        a.bones.Add(("ball", new Vector2(0.3f, 1.2f)));
        return a;
    }
}
