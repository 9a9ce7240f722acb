// GameScene: the court the runs are played on (always loaded under the menus). GameSceneManager, GameplayManager
// and everything its Init wires: player, input, sections of ejector/trampoline/basket, camera, background layers
// and tribunes, coins, dunk messages, HUD, tutorials, pause screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Spine.Unity;
using Spine.Unity.Modules;
using UnityEngine;
using UnityEngine.UI;
using AOT = ActionObjectType;
using Size = TrampolineSize;
using Jump = TrampolineType;

static class GameSceneBuilder
{
    // Court numbers. A jump's velocity falls from V0 to -V0 at Gravity and stays there; a tap drops the mascot at
    // FallVelocity; all x speeds are the game's 8 units/s. Trampolines on the floor have their top at 0.5, rims are
    // at 3, the ejector's top at 1; the first_jump animation (0.5 s) sets the ejector run-up of 4 units.
    const float Gravity = 20f, FallVelocity = -15f, RunSpeed = 8f, EjectorTop = 1f, TrampolineTop = 0.5f, Rim = 3f;
    // Each section's action objects (prefab x from the ejector, y, trampoline size and type). A trampoline stands
    // where a tap at the top of the jump before it lands (measured hops: ejector to floor trampoline 7.2; from a
    // floor trampoline 6.94 with a normal and 8.52 (to a box at 2) or 9.32 with a strong one; box to box 9.32); a
    // basket stands 7 after the last trampoline. World x of section_1 (the first): ejector 16 (jump point 12),
    // trampoline 23.2, basket 30.2.
    static readonly (SectionDifficulty difficulty, (AOT type, float x, float y, Size size, Jump jump)[] objects)[] Layouts = {
        (SectionDifficulty.Easy_1, new[] { Ejector(), Tramp(7.2f, 0, Size.Medium), Basket(14.2f) }),
        (SectionDifficulty.Easy_1, new[] { Ejector(), Tramp(7.2f, 0, Size.Big), Basket(14.2f) }),
        (SectionDifficulty.Medium_1, new[] { Ejector(), Tramp(7.2f, 0, Size.Medium), Tramp(14.14f, 0, Size.Medium), Basket(21.14f) }),
        (SectionDifficulty.Medium_1, new[] { Ejector(), Tramp(7.2f, 0, Size.Medium, Jump.Strong), Tramp(15.72f, 2f, Size.Small), Basket(22.72f) }),
        (SectionDifficulty.Hard_1, new[] { Ejector(), Tramp(7.2f, 0, Size.Small), Tramp(14.14f, 0, Size.Small, Jump.Strong),
            Tramp(23.46f, 0, Size.Small), Basket(30.46f) }),
        (SectionDifficulty.Hard_1, new[] { Ejector(), Tramp(7.2f, 0, Size.Small, Jump.Strong), Tramp(15.72f, 2f, Size.Small, Jump.Strong),
            Tramp(25.04f, 2f, Size.Small), Basket(32.04f) }),
    };
    // Tutorial V1 triggers (world x in section_1): the top of the ejector jump over the trampoline, the dunk.
    const float TapOverTrampolineX = 20.8f, DunkX = 29.26f;

    static (AOT, float, float, Size, Jump) Ejector() => (AOT.Ejector, 0, 0, Size.Medium, Jump.Normal);
    static (AOT, float, float, Size, Jump) Tramp(float x, float y, Size size, Jump jump = Jump.Normal) => (AOT.Trampoline, x, y, size, jump);
    static (AOT, float, float, Size, Jump) Basket(float x) => (AOT.Basket, x, Rim, Size.Medium, Jump.Normal);

    public static void Build()
    {
        var root = B.Go("GameScene");
        root.SetActive(false);
        var r = root.transform;
        var manager = B.Add<GameSceneManager>(Go("GameSceneManager", r));
        var gameplay = B.Add<GameplayManager>(Go("GameplayManager", r));
        Set(manager, "gameplayManager", gameplay, "animationsInitializer",
            Set(B.Add<SceneCanvasAnimationsInitializer>(manager.gameObject), "animations", new BaseCanvasAnimation[0]));

        var levels = Levels(r);
        var stadium = Stadium(r);
        var cameraGo = Go("GameCamera", r);
        cameraGo.transform.position = new Vector3(4f, 3f, -15f);
        B.Add<Camera>(cameraGo).orthographicSize = 6f;
        var floorGo = Go("FloorCollider", r, 0, -1f);
        floorGo.tag = "floor";
        var floorBox = B.Add<BoxCollider2D>(floorGo);
        floorBox.size = new Vector2(200f, 2f);
        var cameraController = Set(B.Add<CameraController>(cameraGo), "dunkCameraSize", 5f, "floorCollider", floorBox, "lock_Y", true);

        var hudCanvas = UiCanvas("HUDCanvas", r);
        var hud = B.Add<HUD>(Go("HUD", hudCanvas.transform));
        Set(hud, "scoreText", B.Text("Score", hud.transform, "0"), "coinsText", B.Text("SessionCoins", hud.transform, "0"));

        var player = Player(r, out var input);
        var layers = Layers(r, out var tribuneFar, out var tribuneNear);

        var pauseCanvas = UiCanvas("PauseCanvas", r);
        var pauseScreen = Go("PauseScreen", pauseCanvas.transform);
        B.Text("PauseTitle", pauseScreen.transform, "PAUSED");
        var resume = B.Button("Resume", pauseScreen.transform, manager.UnpauseGame);
        B.Set(B.Add<BackButtonSupport>(resume.gameObject), "button", resume);
        // As the scene file's Abort button: abort the run and close the pause screen.
        B.Button("Abort", pauseScreen.transform, manager.AbortSession).onClick.AddListener(() => pauseScreen.SetActive(false));
        var pause = Set(B.Add<PauseController>(Go("PauseController", r)), "pauseScreen", pauseScreen);

        var decor = Go("InGameDecor", r);
        B.Add<SpriteRenderer>(decor).sprite = B.Sprite("CourtLines");

        Set(gameplay,
            "playerController", player,
            "playerInput", input,
            "layerManager", layers,
            "levelSpawner", Sections(r, stadium),
            "cameraController", cameraController,
            "continueManager", Set(B.Add<ContinueManager>(Go("ContinueManager", r)), "cooldownIfVIP", 5f),
            "dunkTimeScaleController", Set(B.Add<DunkTimeScaleController>(Go("DunkTimeScaleController", r)),
                // Slow motion while the mascot flies at the rim: full speed for the first half of the dunk start,
                // 0.4 from 80% on; the impact curve keeps it at every score.
                "dunkTimeScale", new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.5f, 1), new Keyframe(0.8f, 0.4f), new Keyframe(1, 0.4f)),
                "dunkTimeScaleImpact", AnimationCurve.Constant(0, 1, 1), "minDunkTimeScaleImpactScore", 20),
            "actionObjectsDB", BuildActionObjects(r),
            "levelsDB", levels,
            "coinsManager", Set(B.Add<CoinsManager>(Go("Coins", r)), "prefab", CoinPrefab()),
            "dunkMessageSpawner", Messages(r),
            "HUD", hud,
            "tutorialSelector", Tutorials(r, hud),
            "pauseController", pause,
            "ratioAdjuster", Set(B.Add<SceneRatioAdjuster>(Go("RatioAdjuster", r)), "adjusters", new RatioAdjuster[0]),
            "hudCanvas", hudCanvas,
            "backgroundColorsManager", Set(B.Add<BackgroundColorsManager>(Go("BackgroundColors", r)),
                "tribuneController", new[] { tribuneFar, tribuneNear }, "stadiumCustomizer", stadium,
                "fansDarkMultipler", 0.5f, "billboardDarkMultipler", 0.6f, "transformsWithScripts", new[] { layers.transform },
                "darkeningCurve", AnimationCurve.EaseInOut(0, 0, 1, 1), "darkeingFlippedCurve", AnimationCurve.EaseInOut(0, 0, 1, 1)),
            "gameSceneToMainSceneAdjuster", Set(B.Add<GameSceneToMainSceneAdjuster>(Go("GameSceneToMainSceneAdjuster", r)),
                "objectsToTurnOffInMenu", new[] { decor }),
            "tribuneControllerFar", tribuneFar,
            "tribuneControllerNear", tribuneNear,
            "floorCollider", B.Add<FloorCollider>(floorGo));
        root.SetActive(true);
    }

    // ---- player ----

    static PlayerController Player(Transform r, out PlayerInput input)
    {
        var go = Go("Player", r);
        var controller = B.Add<PlayerController>(go);
        var animation = B.Add<PlayerAnimationController>(go);
        var ragdoll = B.Add<RagdollController>(go);
        B.Add<DunkToBasketBallBlender>(go);
        var tricks = Set(B.Add<TrickSelector>(go), "dunkRanges", new List<TrickSelector.TrickRange> {
            new TrickSelector.TrickRange { weight = 0.6f, ammount = 1 }, new TrickSelector.TrickRange { weight = 0.4f, ammount = 10 } });
        var skeletonGo = Go("Mascot", go.transform);
        var skeleton = B.Add<SkeletonAnimation>(skeletonGo);
        skeleton.skeletonDataAsset = Skeletons.Mascot();
        B.Add<MeshRenderer>(skeletonGo);
        var skin = Set(B.Add<PlayerCharacterSkin>(go), "skeletonAnimation", skeleton);
        Set(ragdoll, "skeletonGameObject", skeletonGo,
            "originalRagdoll", B.Add<SkeletonRagdoll2D>(Go("RagdollTemplate", go.transform)),
            "ballBone", B.Add<BoneFollower>(Go("BallFollower", go.transform)));

        // PlayerAnimations / PlayerAnimationInfo are private: by reflection, in the enum's order.
        var infos = List(typeof(PlayerAnimationController), "PlayerAnimationInfo");
        int i = 0;
        foreach (var (name, variations) in new[] { ("idle", 1), ("run", 2), ("run_trick", 1), ("first_jump", 0), ("jump_up", 0),
            ("jump_loop", 0), ("air_trick", 1), ("jump_down", 0), ("dunk_start", Skeletons.DunkVariations),
            ("dunk_finish", Skeletons.DunkVariations), ("landing", 0), ("empty", 0) })
            infos.Add(New(typeof(PlayerAnimationController), "PlayerAnimationInfo", "type", i++, "spineAnimationName", name,
                "hasVariations", variations > 0, "variationsCount", variations));
        Set(animation, "infoList", infos, "skeletonAnimation", skeleton);

        var ball = B.Add<Rigidbody2D>(Go("Ball", r));
        B.Add<BoxCollider2D>(ball.gameObject).size = new Vector2(0.4f, 0.4f);
        ball.gameObject.SetActive(false);
        var shadow = Set(B.Add<PlayerShadow>(Go("PlayerShadow", r)), "maxYDistance", 0.3f, "altitudeScaler", 0.05f);

        var jumps = new List<TrampolineJumpVelocityFactorInfo>();
        foreach (var (type, v0) in new[] { (Jump.Normal, 12f), (Jump.Strong, 15f), (Jump.SuperStrong, 18f) })
            jumps.Add(new TrampolineJumpVelocityFactorInfo { type = type, runSpeed = RunSpeed,
                jumpCurve = Scaled(AnimationCurve.Linear(0, v0, 2 * v0 / Gravity, -v0)) });
        var move = new PlayerMoveParameters {
            fallVelocity = FallVelocity,
            // From the trampoline up to the rim height by 60% of the dunk start, then level.
            dunkStartHeightCurve = new AnimationCurve(new Keyframe(0, 0, 0, 2.5f), new Keyframe(0.6f, 1), new Keyframe(1, 1)),
            // Arc over the straight line from the jump point to the ejector's top.
            firstJumpCurve = Scaled(new AnimationCurve(new Keyframe(0, 0, 0, 4), new Keyframe(0.5f, 1), new Keyframe(1, 0, -4, 0))),
            trampolineJumpVelocityFactorInfos = jumps };
        Set(controller, "moveParameters", move, "ball", ball, "trickSelector", tricks, "playerCharacterSkin", skin,
            "animationController", animation, "playerShadow", shadow);

        input = B.Add<PlayerInput>(Go("PlayerInput", r));
        return controller;
    }

    // ---- sections and their action objects ----

    static SectionsSpawner Sections(Transform r, StadiumCustomizer stadium)
    {
        var prefabs = new List<Section>();
        for (int n = 0; n < Layouts.Length; n++)
            prefabs.Add(SectionPrefab(n, Layouts[n].difficulty, Layouts[n].objects));
        var steps = new List<DifficultyProgression.DifficultyProgressionStep>();
        foreach (var (difficulty, from, to) in new[] { (SectionDifficulty.Easy_1, 0, 10), (SectionDifficulty.Medium_1, 10, 30),
            (SectionDifficulty.Hard_1, 30, 100000) })
            steps.Add(new DifficultyProgression.DifficultyProgressionStep { difficulty = difficulty, fromScore = from, toScore = to });
        var selector = Set(B.Add<SectionSelector>(Go("SectionSelector", r)),
            "progressionController", Set(new DifficultyProgression(), "progression", steps),
            "sections", prefabs, "firstSection", SectionName.section_1, "useRemoteData", true,
            "factory", B.Add<SectionsFactory>(Go("SectionsFactory", r)));
        return Set(B.Add<SectionsSpawner>(Go("SectionsSpawner", r)), "sectionsReserve", 3, "sectionsSelector", selector,
            "materialApplier", Set(B.Add<ActionObjectsMaterialApplier>(Go("MaterialApplier", r)), "trampolineMaterials",
                new[] { B.Material("Trampoline") }),
            "stadiumCustomizer", stadium);
    }

    static Section SectionPrefab(int n, SectionDifficulty difficulty, (AOT type, float x, float y, Size size, Jump jump)[] objects)
    {
        Section section = null;
        B.Prefab("section_" + (n + 1), go => {
            var holder = Go("ActionObjects", go.transform);
            section = Set(B.Add<Section>(go), "difficulty", difficulty, "sectionName", (SectionName)n,
                "actionObjectsHolder", holder.transform);
            foreach (var o in objects)
            {
                var ao = Go(o.type.ToString(), holder.transform, o.x, o.y);
                // The editor's marker: ActionObject hides its first child once the model is spawned.
                Go("Marker", ao.transform);
                if (o.type == AOT.Ejector)
                    B.Add<EjectorActionObject>(ao);
                else if (o.type == AOT.Basket)
                    B.Add<BasketActionObject>(ao);
                else
                    Set(B.Add<TrampolineActionObject>(ao), "trampolineType", o.jump, "trampolineSize", o.size);
            }
        });
        return section;
    }

    static ActionObjectsDB BuildActionObjects(Transform r)
    {
        var ejector = B.Prefab("EjectorModel", go => {
            var m = B.Add<EjectorActionObjectModel>(go);
            Set(m, "skeletonAnimation", Skeleton("Ejector", go.transform, null, "Jump-Middle", "ShadowOff"),
                "pivot", Go("Pivot", go.transform).transform,
                "leftPoint", Go("LeftPoint", go.transform, -0.5f, EjectorTop).transform,
                "rightPoint", Go("RightPoint", go.transform, 0.5f, EjectorTop).transform,
                "animEndPoint", Go("AnimEndPoint", go.transform, 0, EjectorTop).transform,
                "physic", Physic(go));
        });
        var trampoline = B.Prefab("TrampolineModel", go => {
            var ground = Go("OnGround", go.transform);
            var onGround = Set(B.Add<TrampolineActionObjectOnGroundSubModel>(ground),
                "zeroPoint", Go("ZeroPoint", ground.transform).transform, "pivot", Go("Pivot", ground.transform, 0, TrampolineTop).transform);
            var air = Go("InAir", go.transform);
            var box = Go("Box", air.transform, 0, -1f);
            B.Add<SpriteRenderer>(box).sprite = B.Sprite("Box");
            var inAir = Set(B.Add<TrampolineActionObjectInAirSubModel>(air), "pivot", Go("Pivot", air.transform).transform,
                "boxes", new List<SpriteRenderer> { box.GetComponent<SpriteRenderer>() });
            var groundSizes = new List<TrampolineOnGroundSizeObject>();
            var airSizes = new List<TrampolineInAirSizeObject>();
            foreach (Size size in Enum.GetValues(typeof(Size)))
            {
                var s = Skeleton(size.ToString(), ground.transform, null, "Jump-Left", "Jump-Right", "Jump-Middle", "ShadowOff");
                groundSizes.Add(new TrampolineOnGroundSizeObject { size = size, gameObject = s.gameObject, trampolineAnimation = s });
                s = Skeleton(size.ToString(), air.transform, null, "Jump-Left", "Jump-Right", "Jump-Middle", "ShadowOff");
                airSizes.Add(new TrampolineInAirSizeObject { size = size, gameObject = s.gameObject, trampolineAnimation = s });
            }
            Set(onGround, "sizeObjects", groundSizes);
            Set(inAir, "sizeObjects", airSizes);
            Set(B.Add<TrampolineActionObjectModel>(go), "onGroundSubModel", onGround, "inAirSubModel", inAir, "physic", Physic(go));
        });
        var basket = B.Prefab("BasketModel", go => {
            // The model's origin is the rim (pivot); the dunk start ends just before it.
            var mid = B.Add<SpriteRenderer>(Go("BasketMid", go.transform, 0.6f, -1.5f));
            mid.sprite = Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
            Set(B.Add<BasketActionObjectModel>(go),
                "pivot", Go("Pivot", go.transform).transform,
                "basketSkeletonAnimation", Skeleton("Basket", go.transform, null, "BasketHit", "StraightDunk", "HitBasketLeft", "HitBasketRight"),
                "basket_ballSkeletonAnimation", Skeleton("BasketBall", go.transform, AnimationBones.BasketBall, "StraightDunk", "HitBasketLeft", "HitBasketRight"),
                "basketMidRenderer", mid, "basketBotRenderer", Art("BasketBot", go.transform, 0.6f, -2.8f),
                "animEndPoint", Go("AnimEndPoint", go.transform, -0.2f, 0).transform,
                "basketBase", Go("BasketBase", go.transform, 0.6f, -Rim).transform,
                "coffinRenderer", Art("Coffin", go.transform, 0.6f, 0.5f), "outlineRenderer", Art("Outline", go.transform, 0, 0),
                "outs", Art("Outs", go.transform, 0, -Rim), "basketMaterial", B.Material("Basket"));
        });
        return Set(B.Add<ActionObjectsDB>(Go("ActionObjectsDB", r)), "ejectors", new List<GameObject> { ejector },
            "trampolines", new List<GameObject> { trampoline }, "baskets", new List<GameObject> { basket });
    }

    static ActionObjectPhysic Physic(GameObject go)
    {
        return Set(B.Add<ActionObjectPhysic>(go), "rigidbodies", new List<Rigidbody2D>(),
            "boxCollidersFromTrampolinesInAir", new List<Transform>(), "shadows", new GameObject[0]);
    }

    // ---- level data, background layers, tribunes ----

    static LevelDB Levels(Transform r)
    {
        Color[] tints = { new Color(0.9f, 0.3f, 0.2f), new Color(0.2f, 0.5f, 0.9f), new Color(0.2f, 0.7f, 0.3f),
            new Color(0.9f, 0.7f, 0.1f), new Color(0.6f, 0.3f, 0.8f), new Color(0.3f, 0.8f, 0.8f) };
        var configs = new List<LevelDB.LevelConfig>();
        foreach (LevelDB.LevelEnum level in Enum.GetValues(typeof(LevelDB.LevelEnum)))
        {
            var c = tints[(int)level];
            configs.Add(new LevelDB.LevelConfig {
                name = level.ToString(), levelEnum = level, fanTexture = Fans(level.ToString()),
                trampoline = c, box = c * 0.8f, basketCurve = Color.white, basketUp_Mid = c, basketDown = c * 0.6f,
                basketLine = Color.white, basketCoffin = c * 0.4f, outs = Color.white, outLines = c, foreground = c * 0.5f,
                floor = new LevelDB.FloorConfig { texture = new Texture2D(64, 64) { name = "Floor" + level }, tiling = new Vector2(4, 1) },
                billboardColor = new LevelDB.BillboardColor { ad = Color.white, bg = c },
                darkeingColor = new Color(0.3f, 0.3f, 0.4f) });
        }
        return Set(B.Add<LevelDB>(Go("LevelDB", r)), "levelsConfig", configs, "randomFans", Fans("Random"));
    }

    static LevelDB.FanTextures Fans(string name)
    {
        Sprite[] Set3(string mood) => new[] { B.Sprite(name + "Fan1" + mood), B.Sprite(name + "Fan2" + mood) };
        return new LevelDB.FanTextures { idle = Set3("Idle"), happy = Set3("Happy"), sad = Set3("Sad") };
    }

    static StadiumCustomizer Stadium(Transform r)
    {
        var s = Set(B.Add<StadiumCustomizer>(Go("StadiumCustomizer", r)), "stadiumsLenght", new[] { 5, 5, 5, 5, 5, 5 },
            "trampolineMaterials", new[] { B.Material("Trampoline") });
        foreach (var m in new[] { "basketMaterial", "boxMaterial", "basketMidMaterial", "basketDownMaterial", "basketLineMaterial",
            "basketCoffinMaterial", "outMaterial", "outLineMaterial", "foregroundMaterial", "billboardTextMaterial",
            "billboardBackgroundMaterial", "floorMaterial" })
            Set(s, m, B.Material(m));
        return s;
    }

    // LayerManager over the background: two tribunes of fans, billboards and the floor, each a chain of nodes.
    static LayerManager Layers(Transform r, out TribuneController far, out TribuneController near)
    {
        var go = Go("Layers", r);
        far = Tribune("TribuneFar", go.transform, 0.4f, 2.5f, TribunePeopleManager.TribuneLocation.Far, out var farRow);
        near = Tribune("TribuneNear", go.transform, 0.7f, 1.2f, TribunePeopleManager.TribuneLocation.Near, out var nearRow);
        var billboards = Layer("Billboards", go.transform, 0.8f, new Vector2(0, 4f), "Billboard", node => {
            var b = B.Add<BillboardNode>(node);
            Set(b, "billboardBG", Art("BillboardBG", node.transform, 0, 0), "billboardAd", Art("BillboardAd", node.transform, 0, 0));
            return b;
        });
        var floor = Layer("Floor", go.transform, 1f, new Vector2(0, -1f), "FloorNode", node =>
            Set(B.Add<FloorNode>(node), "outs", new[] { Art("Outs", node.transform, 0, 0) }));
        return Set(B.Add<LayerManager>(go), "layerSpawners", new[] { farRow, nearRow, billboards, floor });
    }

    static LayerSpawner Layer(string name, Transform parent, float parallax, Vector2 offset, string nodeName, Func<GameObject, LayerNode> node)
    {
        var go = Go(name, parent);
        if (parallax > 0) // a row inside a tribune moves with the tribune's own parallax
            Set(B.Add<LayerParallax>(go), "modifier", parallax);
        var nodes = new List<LayerNode>();
        for (int i = 1; i <= 2; i++)
            B.Prefab(nodeName + i, n => {
                var ln = node(n);
                Set(ln, "startPoint", Go("StartPoint", n.transform, -5f).transform, "endPoint", Go("EndPoint", n.transform, 5f).transform);
                nodes.Add(ln);
            });
        return Set(B.Add<LayerSpawner>(go), "offset", offset, "layerReserve", 4,
            "layerSelector", Set(B.Add<LayerSelector>(go), "layersNode", nodes));
    }

    static TribuneController Tribune(string name, Transform parent, float parallax, float height,
        TribunePeopleManager.TribuneLocation location, out LayerSpawner row)
    {
        var go = Go(name, parent);
        var tribune = B.Add<TribuneController>(go);
        tribune.shadowCurve = AnimationCurve.Linear(0, 0.6f, 1, 1);
        tribune.mainTintColor = Color.white;
        Set(B.Add<LayerParallax>(go), "modifier", parallax);
        row = Layer(name + "Row", go.transform, 0f, new Vector2(0, height), "Fans", node => {
            var fans = new List<TribuneFan>();
            for (int i = 0; i < 3; i++)
            {
                var fan = Go("Fan" + i, node.transform, -3f + 3f * i, 0.5f);
                B.Add<SpriteRenderer>(fan);
                fans.Add(B.Add<TribuneFan>(fan));
            }
            Set(B.Add<TribunePeopleManager>(node), "tribuneLocation", location, "moveCurve", AnimationCurve.EaseInOut(0, 0, 0.3f, 0.2f),
                "seatSpr", Art("Seats", node.transform, 0, 0), "flashSprite", B.Sprite("Flash")).fans = fans;
            return B.Add<TribuneFanNode>(node);
        });
        return tribune;
    }

    // ---- coins, messages, tutorials ----

    static GameObject CoinPrefab()
    {
        return B.Prefab("Coin", go => {
            B.Add<SpriteRenderer>(go).sprite = B.Sprite("Coin");
            Set(B.Add<Coin>(go), "scaleCurve", Scaled(AnimationCurve.EaseInOut(0, 0.5f, 1, 1)),
                "moveCurve", Scaled(AnimationCurve.EaseInOut(0, 0, 1, 1.5f)));
        });
    }

    static DunkMessagesManager Messages(Transform r)
    {
        var prefab = B.Prefab("DunkMessage", go => {
            var text = B.FontText("Message", go.transform);
            Set(B.Add<DunkMessage>(go), "scaleCurve", Scaled(AnimationCurve.EaseInOut(0, 0.5f, 1, 1)),
                "yMoveCurve", Scaled(AnimationCurve.Linear(0, 0, 1, 0.1f)), "xMoveCurve", Scaled(AnimationCurve.Constant(0, 1, 0)),
                "positionOffset", new Vector2(0, 0.2f), "outlinedText", text, "lifeTime", 2f);
        });
        return Set(B.Add<DunkMessagesManager>(Go("DunkMessages", r)), "prefab", prefab,
            "greatTopColor", Color.yellow, "greatBotColor", new Color(1f, 0.5f, 0f), "tooEarlyTopColor", Color.white,
            "tooEarlyBotColor", new Color(0.5f, 0.5f, 0.5f));
    }

    // All three tutorial versions, one picked at random per install start (record < 2). Every step that waits for
    // the player has a button "TutorialNext"; the texts name the version.
    static TutorialSelector Tutorials(Transform r, HUD hud)
    {
        var go = Go("TutorialSelector", r);
        var items = List(typeof(TutorialSelector), "TutorialItem");

        var v1 = B.Add<TutorialV1>(Hidden("TutorialV1", go.transform));
        var steps = List(typeof(TutorialV1), "TutorialStep");
        // In pairs: a hint shown while the mascot gets there (taps off), then the step where time stops at x.
        foreach (var (text, x, button) in new[] {
            ("V1: tap when you are over the trampoline", 0f, false), ("V1: TAP NOW to drop onto the trampoline", TapOverTrampolineX, true),
            ("V1: tap when the ball is over the basket", 0f, false), ("V1: TAP NOW to dunk", DunkX, true) })
            steps.Add(New(typeof(TutorialV1), "TutorialStep", "visualObject", Step(v1.transform, text, button ? v1.OnButtonClick : null),
                "xPlayerOffsetToTrigger", x, "autoRunAnimations", new List<BaseCanvasAnimation>()));
        Set(v1, "steps", steps, "dunkTutorialIndex", 3, "hud", hud);
        items.Add(New(typeof(TutorialSelector), "TutorialItem", "tutorialItem", v1, "version", TutorialVersion.V1));

        var v2 = B.Add<TutorialV2>(Hidden("TutorialV2", go.transform));
        Set(v2, "fallDownTutorial", Step(v2.transform, "V2: tap to drop onto the trampoline", v2.OnButtonClick),
            "dunkTutorial", Step(v2.transform, "V2: tap to dunk when the ball is over the basket", v2.OnButtonClick),
            "firstStepDelay", 0.5f, "dunkTutorialDelay", 0.72f);
        items.Add(New(typeof(TutorialSelector), "TutorialItem", "tutorialItem", v2, "version", TutorialVersion.V2));

        var v3 = B.Add<TutorialV3>(Hidden("TutorialV3", go.transform));
        var slides = Go("Slides", v3.transform);
        var v3Steps = List(typeof(TutorialV3), "Step");
        foreach (var text in new[] { "V3: tap in the air to drop onto the trampoline", "V3: tap when the ball is over the basket to dunk",
            "V3: miss and the run ends" })
        {
            var screen = Step(slides.transform, text, null);
            var next = B.Button("TutorialNext", screen.transform, v3.OnButtonClick).gameObject;
            v3Steps.Add(New(typeof(TutorialV3), "Step", "screen", screen, "tapToContinue", next));
        }
        Set(v3, "steps", v3Steps, "minScreenDisplayTime", 1f, "global", slides,
            "page", B.Text("Page", slides.transform), "circle", B.Add<Image>(Go("Circle", slides.transform)));
        items.Add(New(typeof(TutorialSelector), "TutorialItem", "tutorialItem", v3, "version", TutorialVersion.V3));

        return Set(B.Add<TutorialSelector>(go), "tutorials", items, "useRandomTutorial", true);
    }

    static GameObject Hidden(string name, Transform parent)
    {
        var go = Go(name, parent);
        go.SetActive(false);
        return go;
    }

    static GameObject Step(Transform parent, string text, UnityEngine.Events.UnityAction next)
    {
        var go = Go("Step", parent);
        B.Text("TutorialText", go.transform, text);
        if (next != null)
            B.Button("TutorialNext", go.transform, next);
        go.SetActive(false);
        return go;
    }

    // ---- small helpers ----

    static GameObject Go(string name, Transform parent, float x = 0, float y = 0)
    {
        var go = B.Go(name, parent);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static Canvas UiCanvas(string name, Transform parent)
    {
        var go = Go(name, parent);
        var canvas = B.Add<Canvas>(go);
        (go.GetComponent<RectTransform>() ?? B.Add<RectTransform>(go)).sizeDelta = new Vector2(1080, 1920);
        return canvas;
    }

    static SpriteRenderer Art(string name, Transform parent, float x, float y)
    {
        var sr = B.Add<SpriteRenderer>(Go(name, parent, x, y));
        sr.sprite = B.Sprite(name);
        return sr;
    }

    // A Spine object whose data holds the named animations (0.5 s each) and, if given, one bone at its origin.
    static SkeletonAnimation Skeleton(string name, Transform parent, string bone, params string[] animations)
    {
        var data = B.Asset<SkeletonDataAsset>(name + "Skeleton");
        foreach (var a in animations)
            data.animations.Add((a, 0.5f));
        if (bone != null)
            data.bones.Add((bone, Vector2.zero));
        var s = B.Add<SkeletonAnimation>(Go(name, parent));
        s.skeletonDataAsset = data;
        return s;
    }

    static AnimationCurveScaled Scaled(AnimationCurve curve) => new AnimationCurveScaled { curve = curve };

    // Sets serialized fields in pairs: name, value, name, value...
    static T Set<T>(T target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
            B.Set(target, (string)fields[i], fields[i + 1]);
        return target;
    }

    // An instance of a private serializable class nested in owner, with its fields set.
    static object New(Type owner, string nested, params object[] fields)
    {
        return Set(Activator.CreateInstance(owner.GetNestedType(nested, BindingFlags.NonPublic | BindingFlags.Public), true), fields);
    }

    static IList List(Type owner, string nested)
    {
        var t = owner.GetNestedType(nested, BindingFlags.NonPublic | BindingFlags.Public);
        return (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(t));
    }
}
