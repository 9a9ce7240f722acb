// What the game loads with Resources.Load (DBProvider): sound lists, sprite-font and image-style definitions.
using System;
using System.Collections.Generic;
using UnityEngine;

static class Assets
{
    public static void Register()
    {
        var sounds = new List<SoundSet>();
        foreach (SoundType type in Enum.GetValues(typeof(SoundType)))
        {
            int count = type == SoundType.Jingle || type == SoundType.TrampolinePerfect ? 3 : 1;
            var clips = new List<AudioClip>();
            for (int i = 1; i <= count; i++)
                clips.Add(B.Clip(type + (count > 1 ? i.ToString() : "")));
            sounds.Add(new SoundSet { type = type, clips = clips });
        }
        EngineHost.RegisterAsset("DBs/SoundsDB", B.Set(B.Asset<SoundsDBDefinition>("SoundsDB"), "soundSets", sounds));

        // Letter sprites are art: the fonts have none, so texts keep their value and spawn no letter images.
        foreach (CustomFontText.CustomFontType type in Enum.GetValues(typeof(CustomFontText.CustomFontType)))
        {
            var font = B.Asset<CustomFontDefinition>(type.ToString());
            B.Set(font, "sprites", new List<Sprite>());
            B.Set(font, "letterPrefab", B.Prefab("Letter", go => B.Add<UnityEngine.UI.Image>(go)));
            B.Set(font, "outlinePrefab", B.Prefab("Outline", go => B.Add<UnityEngine.UI.Image>(go)));
            EngineHost.RegisterAsset("DBs/CustomFonts/" + type, font);
        }

        EngineHost.RegisterAsset("DBs/ImageFromButtonAdjuster1",
            B.Set(B.Asset<ImageFromButtonAdjusterDefinition>("ImageFromButtonAdjuster1"), "material", B.Material("ButtonImage")));
        EngineHost.RegisterAsset("DBs/ImageLean1", B.Set(B.Asset<ImageLeanDefinition>("ImageLean1"), "material", B.Material("Lean1")));
        EngineHost.RegisterAsset("DBs/ImageLean2", B.Set(B.Asset<ImageLeanDefinition>("ImageLean2"), "material", B.Material("Lean2")));
    }
}
