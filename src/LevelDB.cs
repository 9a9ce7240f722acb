/*
 * Stores per-level visual configuration. GetLevel picks a config by index with wraparound, while
 * the getters look up the config whose levelEnum matches the level set by SetCurrentLevel. When
 * isTest is set, both paths are forced to testLevel. LevelConfig.Lerp blends two configs' colours
 * for transitions.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class LevelDB : MonoBehaviour {

    public enum LevelEnum {
        level1,
        level2,
        level3,
        level4,
        level5,
        level6,
    }

    [Serializable]
    public class LevelConfig {
        public string name;
        public LevelEnum levelEnum;
        public FanTextures fanTexture;
        public Color trampoline;
        public Color box;
        public Color basketCurve;
        public Color basketUp_Mid;
        public Color basketDown;
        public Color basketLine;
        public Color basketCoffin;
        public Color outs;
        public Color outLines;
        public Color foreground;
        public FloorConfig floor;
        public BillboardColor billboardColor;
        public Color darkeingColor;

        /// <summary>
        /// Only colours, billboard colours and floor are set; name, levelEnum, fanTexture and
        /// darkeingColor keep their defaults. Floor is taken from the target, not blended, and
        /// Color.Lerp clamps phase to 0..1.
        /// </summary>
        public static LevelConfig Lerp(LevelConfig from, LevelConfig to, float phase) {
            return new LevelConfig {
                trampoline = Color.Lerp(from.trampoline, to.trampoline, phase),
                box = Color.Lerp(from.box, to.box, phase),
                basketUp_Mid = Color.Lerp(from.basketUp_Mid, to.basketUp_Mid, phase),
                basketCurve = Color.Lerp(from.basketCurve, to.basketCurve, phase),
                basketDown = Color.Lerp(from.basketDown, to.basketDown, phase),
                basketLine = Color.Lerp(from.basketLine, to.basketLine, phase),
                basketCoffin = Color.Lerp(from.basketCoffin, to.basketCoffin, phase),
                outs = Color.Lerp(from.outs, to.outs, phase),
                outLines = Color.Lerp(from.outLines, to.outLines, phase),
                foreground = Color.Lerp(from.foreground, to.foreground, phase),
                billboardColor = BillboardColor.Lerp(from.billboardColor, to.billboardColor, phase),
                floor = to.floor
            };
        }
    }

    [Serializable]
    public class FloorConfig {
        public Texture texture;
        public Vector2 tiling;
    }

    [Serializable]
    public class BillboardColor {
        public Color ad;
        public Color bg;
        public static BillboardColor Lerp(BillboardColor from, BillboardColor to, float phase) {
            return new BillboardColor {
                ad = Color.Lerp(from.ad, to.ad, phase),
                bg = Color.Lerp(from.bg, to.bg, phase)
            };
        }
    }

    [Serializable]
    public struct FanTextures {
        public Sprite[] idle;
        public Sprite[] happy;
        public Sprite[] sad;
    }



    [SerializeField]
    private bool isTest;
    [SerializeField]
    private LevelEnum testLevel;


    [SerializeField]
    private List<LevelConfig> levelsConfig;
    [SerializeField]
    private FanTextures randomFans;

    /// <summary>
    /// Holds level1, the enum default, until SetCurrentLevel is called.
    /// </summary>
    private LevelEnum levelEnum;

    /// <summary>
    /// Wraps the index: with 6 configs, level 8 gives index 2 and level -1 gives index 5. Only one
    /// Count is added to negatives, so level must be at least -Count.
    /// </summary>
    public LevelConfig GetLevel(int level) {
        if (isTest) {
            // Test mode ignores level; Find returns null if no config has testLevel.
            return levelsConfig.Find((LevelConfig v) => v.levelEnum == testLevel);
        }
        if (level < 0) {
            level += levelsConfig.Count;
        }
        return levelsConfig[level % levelsConfig.Count];
    }

    public void SetCurrentLevel(LevelEnum levelEnum) {
        // In test mode the requested level is replaced, so getters always read the test config.
        this.levelEnum = isTest ? testLevel : levelEnum;
    }

    public LevelEnum GetCurrentLevel() {
        return levelEnum;
    }

    public FanTextures GetFanTextures() {
        // Each getter below does the same lookup; if no config matches levelEnum, Find returns
        // null and the field access throws NullReferenceException.
        return levelsConfig.Find((LevelConfig v) => v.levelEnum == levelEnum).fanTexture;
    }

    public FanTextures GetRandomFanTextures() {
        return randomFans;
    }

    public Color GetTrampolineUp() {
        return levelsConfig.Find((LevelConfig v) => v.levelEnum == levelEnum).trampoline;
    }

    public Color GetTrampolineDown() {
        return levelsConfig.Find((LevelConfig v) => v.levelEnum == levelEnum).trampoline;
    }

    public Color GetBox() {
        return levelsConfig.Find((LevelConfig v) => v.levelEnum == levelEnum).box;
    }

    public Color GetBasketDown() {
        return levelsConfig.Find((LevelConfig v) => v.levelEnum == levelEnum).basketDown;
    }

    public Color GetTribuneSeat() {
        // A fixed colour, not read from any config.
        return Color.blue;
    }

    public BillboardColor GetBillboardColor() {
        return levelsConfig.Find((LevelConfig v) => v.levelEnum == levelEnum).billboardColor;
    }

    public Color GetBasketLine() {
        return levelsConfig.Find((LevelConfig v) => v.levelEnum == levelEnum).basketLine;
    }

    public Color GetBasketCoffin() {
        return levelsConfig.Find((LevelConfig v) => v.levelEnum == levelEnum).basketCoffin;
    }

    public Color GetOutColor() {
        return levelsConfig.Find((LevelConfig v) => v.levelEnum == levelEnum).outs;
    }

    public Color GetForegroundColor() {
        return levelsConfig.Find((LevelConfig v) => v.levelEnum == levelEnum).foreground;
    }
    public Color GetDarkeingColor() {
        return levelsConfig.Find((LevelConfig v) => v.levelEnum == levelEnum).darkeingColor;
    }



}
