// GameDirectorScene: the first scene. GameDirector with its SceneLoader and DBs, and GlobalInitializer with the global services (prefabs).
using System;
using System.Collections.Generic;
using System.Linq;
using JalvoVio;
using JalvoVio.Internal.IAP;
using JalvoVio.Internal.RC;
using UnityEngine;

static class GameDirectorSceneBuilder
{
    public const string ContainerName = "gtm_container.json";

    // Store mascots in carousel order (the container's MascotsOrder gives the same list).
    public static readonly CharacterType[] Mascots = {
        CharacterType.Lion, CharacterType.Bull, CharacterType.Coyote, CharacterType.Puppy, CharacterType.Buck,
        CharacterType.Bison, CharacterType.Horse, CharacterType.Orange, CharacterType.Youtuber, CharacterType.LordOfGravity };
    public const CharacterType LikeMascot = CharacterType.Orange;
    public const CharacterType YoutubeMascot = CharacterType.Youtuber;
    public const CharacterType DunksMascot = CharacterType.LordOfGravity;
    public const int DunksMascotNeededDunks = 30;

    static readonly (DunkType type, string name, RCAchievement achievement)[] Dunks = {
        (DunkType.Windmill, "WINDMILL", RCAchievement.WINDMILL), (DunkType.Star, "STAR", RCAchievement.STAR),
        (DunkType.Twine, "TWINE", RCAchievement.TWINE), (DunkType.Tomahawk, "TOMAHAWK", RCAchievement.TOMAHAWK),
        (DunkType.Backflip, "BACKFLIP", RCAchievement.BACK_FLIP), (DunkType.Frontflip, "FRONTFLIP", RCAchievement.FRONT_FLIP),
        (DunkType.Kick, "KICK", RCAchievement.KICK), (DunkType.OneHander, "ONE HANDER", RCAchievement.HANDED) };

    public static void Build()
    {
        var globals = B.Go("GlobalInitializer");
        globals.SetActive(false);
        B.Add<GlobalInitializer>(globals).m_globalsPrefab = new List<Transform> {
            B.Prefab("PlayerData", go => B.Add<PlayerData>(go)).transform,
            B.Prefab("GoogleTagManager", go => {
                var gtm = B.Add<GoogleTagManagerPlugin>(go);
                gtm.containerID = "GTM-MASCOTDUNKS";
                gtm.IOSContainerID = "GTM-MASCOTDUNKS-IOS";
                gtm.binaryContainerName = ContainerName;
            }).transform,
            B.Prefab("MascotPriceExperiment", go =>
                B.Set(B.Add<MascotPriceExperiment>(go), "defaultPrices", new List<int> { 100, 200, 300, 400, 500, 600 })).transform,
            SoundManager(),
            B.Prefab("MicroAnalytics", go => {
                B.Add(go, "SelbeDor.MicroAnalytics.MicroAnalytics");
                B.Add(go, "SelbeDor.MicroAnalytics.EventUploader");
            }).transform,
            B.Prefab("AdAdapter", go => B.Set(B.Set(B.Add<AdAdapter>(go), "ironSource_Android", "md-android"), "ironSource_Ios", "md-ios")).transform,
            IAP(),
            B.Prefab("PlayFabManager", go => B.Set(B.Add<PlayFabManager>(go), "Key", "games.json")).transform,
            B.Prefab("RemoteECPM", go => {
                var ecpm = B.Add<RemoteECPM>(go);
                B.Set(ecpm, "gameFolder", "mascotdunks");
                B.Set(ecpm, "countrySecretPass", "country-pass");
                B.Set(ecpm, "ecpmSecretPass", "ecpm-pass");
            }).transform,
            // GAHelper (a Stan's Assets singleton) makes its own object on first use.
            B.Prefab("TimeCounterAndRetentionReporter", go => B.Add<TimeCounterAndRetentionReporter>(go)).transform,
            B.Prefab("LocalNotificationAdapter", go => {
                var n = B.Add<LocalNotificationAdapter>(go);
                B.Set(n, "notificationTitle", "Mascot Dunks");
                B.Set(n, "notificationFormats", new[] { "{0} is ready to unlock!", "Come back and dunk the {0}!" });
            }).transform,
            B.Prefab("RankingCloudAdapter", go => B.Set(B.Add<RankingCloudAdapter>(go), "leaderboards", new List<LeaderboardCfg> {
                new LeaderboardCfg { leaderboardEnum = RCLeaderboard.BEST, leaderboardName = "Best", leaderboardId = "leaderboard_best" },
                new LeaderboardCfg { leaderboardEnum = RCLeaderboard.TOTAL, leaderboardName = "Total", leaderboardId = "leaderboard_total" } })).transform,
            B.Prefab("BackButtonController", go => B.Add<BackButtonController>(go)).transform,
            B.Prefab("InstalledAppsReporter", go => B.Add<InstalledAppsReporter>(go).appPackages = new[] {
                "com.telrenex.geometryrace", "com.telrenex.followtheline2", "com.telrenex.jumpbuddies", "com.telrenex.driftychase" }).transform,
        };

        var directorGo = B.Go("GameDirector");
        directorGo.SetActive(false);
        var director = B.Add<GameDirector>(directorGo);
        B.Set(director, "sceneLoader", B.Add<SceneLoader>(directorGo));
        var dbs = B.Add<DBsInitializer>(directorGo);
        B.Set(dbs, "dbs", new DBClass[] { Tricks(directorGo.transform), Characters(directorGo.transform),
            Colors(directorGo.transform), Skins(directorGo.transform) });
        B.Set(director, "dbsInitializer", dbs);

        // Services first: GameDirector's OnEnable initialises the DBs, which read the remote config.
        globals.SetActive(true);
        directorGo.SetActive(true);
    }

    static Transform SoundManager()
    {
        var groupPrefab = B.Prefab("SoundGroup", go => {
            B.Add<AudioSource>(go);
            B.Add<AudioLowPassFilter>(go);
            B.Add<BackgroundSound>(go);
        });
        return B.Prefab("SoundManager", go => {
            var player = B.Add<SoundPlayer>(go);
            var background = new[] { SoundType.CrowdAmbient, SoundType.CrowdMusic, SoundType.MenuMusic };
            B.Set(player, "soundGroups", Enum.GetValues(typeof(SoundType)).Cast<SoundType>()
                .Select(t => new SoundPlayer.SoundGroup { type = t, isBackground = background.Contains(t) }).ToList());
            B.Set(player, "soundGroupPrefab", groupPrefab.transform);
            B.Set(B.Add<SoundManager>(go), "player", player);
        }).transform;
    }

    static Transform IAP()
    {
        return B.Prefab("IAPManager", go => {
            // ProductStoreManager adds the platform's store adapter (Google Play billing) itself.
            var storeManager = B.Add<ProductStoreManager>(go);
            storeManager.m_storeItems = Enum.GetValues(typeof(IAPs)).Cast<IAPs>()
                .Select(p => p == IAPs.WildHawk ? "PredatorFix" : p.ToString())
                .Select(n => new StoreItem { name = n, storeId = "com.telrenex.mascotdunks." + n.ToLowerInvariant() }).ToList();
            var products = B.Add<ProductManager>(go);
            products.m_productStoreManager = storeManager;
            products.m_consumable = new List<ProductModel.Item>();
            products.m_nonConsumable = storeManager.m_storeItems.Select(i => new ProductModel.Item { name = i.name }).ToList();
            var game = B.Add<IAPGameImplementation>(go);
            B.Set(B.Add<IAPManager>(go), "iapGameImplementation", game);
        }).transform;
    }

    static TricksDB Tricks(Transform parent)
    {
        var db = B.Add<TricksDB>(B.Go("TricksDB", parent));
        var infos = new List<DunkInfo>();
        for (int i = 0; i < Dunks.Length; i++)
        {
            var (type, name, achievement) = Dunks[i];
            var info = new DunkInfo();
            B.Set(info, "type", type);
            B.Set(info, "animationID", i % Skeletons.DunkVariations + 1);
            B.Set(info, "dunkNameString", name);
            B.Set(info, "dunkName", DunkNamePrefab(name));
            B.Set(info, "achievement", achievement);
            infos.Add(info);
        }
        B.Set(db, "dunkInfos", infos);
        B.Set(db, "dunksOrder", Dunks.Select(d => d.type).ToList());
        return db;
    }

    // The trick name that flies over the court after a dunk (a DunkMessage).
    static GameObject DunkNamePrefab(string name)
    {
        return B.Prefab("DunkName" + name.Replace(" ", ""), go => {
            var text = B.Add<CustomFontText>(B.Go("TrickName", go.transform));
            text.prop = new CustomFontText.CustomFontTextProperties { textValue = name, fontSize = 1f, align = CustomFontText.TextAlignement.Center };
            var message = B.Add<DunkMessage>(go);
            B.Set(message, "scaleCurve", new AnimationCurveScaled { curve = AnimationCurve.EaseInOut(0, 0.5f, 1, 1) });
            B.Set(message, "yMoveCurve", new AnimationCurveScaled { curve = AnimationCurve.Linear(0, 0, 1, 0.1f) });
            B.Set(message, "xMoveCurve", new AnimationCurveScaled { curve = AnimationCurve.Constant(0, 1, 0) });
            B.Set(message, "positionOffset", new Vector2(0, 0.2f));
            B.Set(message, "outlinedText", text);
            B.Set(message, "lifeTime", 2f);
        });
    }

    // CharacterForDunks is a private nested class: built by reflection.
    static CharactersInfoDB Characters(Transform parent)
    {
        var db = B.Add<CharactersInfoDB>(B.Go("CharactersInfoDB", parent));
        B.Set(db, "scrollOrder", Mascots.ToList());
        B.Set(db, "characterForLike", LikeMascot);
        B.Set(db, "gardaRenCharacter", YoutubeMascot);
        var infoType = typeof(CharactersInfoDB).GetNestedType("CharacterForDunks", System.Reflection.BindingFlags.NonPublic);
        var list = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(infoType));
        var info = Activator.CreateInstance(infoType, true);
        B.Set(info, "character", DunksMascot);
        B.Set(info, "neededDunks", DunksMascotNeededDunks);
        list.Add(info);
        B.Set(db, "charactersForTotalDunks", list);
        B.Set(db, "useRemoteOrder", true);
        return db;
    }

    static CharacterColorsDB Colors(Transform parent)
    {
        var db = B.Add<CharacterColorsDB>(B.Go("CharacterColorsDB", parent));
        var infoType = typeof(CharacterColorsDB).GetNestedType("CharacterDefaultColors", System.Reflection.BindingFlags.NonPublic);
        var list = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(infoType));
        int i = 0;
        foreach (CharacterType type in Enum.GetValues(typeof(CharacterType)))
        {
            var info = Activator.CreateInstance(infoType, true);
            B.Set(info, "character", type);
            B.Set(info, "bodyColorIndex", i % 4);
            B.Set(info, "wear1ColorIndex", (i + 1) % 4);
            B.Set(info, "wear2ColorIndex", (i + 2) % 4);
            B.Set(info, "useHumanSkinColor", type == CharacterType.Martin || type == CharacterType.LeBaller || type == CharacterType.Youtuber);
            list.Add(info);
            i++;
        }
        B.Set(db, "charactersDefaultColors", list);
        // Stored with alpha 0, as the DB expects.
        B.Set(db, "paletteColors", new List<Color> { new Color(0.9f, 0.1f, 0.1f, 0), new Color(0.1f, 0.3f, 0.9f, 0),
            new Color(0.1f, 0.7f, 0.2f, 0), new Color(0.95f, 0.8f, 0.1f, 0) });
        B.Set(db, "humanSkinColorsPallete", new List<Color> { new Color(0.96f, 0.8f, 0.69f, 0),
            new Color(0.78f, 0.56f, 0.4f, 0), new Color(0.45f, 0.3f, 0.2f, 0) });
        return db;
    }

    static CharacterSkinsInfoDB Skins(Transform parent)
    {
        var db = B.Add<CharacterSkinsInfoDB>(B.Go("CharacterSkinsInfoDB", parent));
        var skeleton = Skeletons.Mascot();
        var infos = new List<CharacterSkinInfo>();
        foreach (CharacterType type in Enum.GetValues(typeof(CharacterType)))
        {
            var info = new CharacterSkinInfo();
            B.Set(info, "type", type);
            B.Set(info, "skeletonDataAsset", skeleton);
            B.Set(info, "skinName", type.ToString());
            B.Set(info, "inGameName", type.ToString().ToUpperInvariant());
            B.Set(info, "material", B.Material("Mascot" + type));
            B.Set(info, "mask", new Texture2D(64, 64) { name = "Mask" + type });
            B.Set(info, "customEnabledBones", new List<string>());
            infos.Add(info);
        }
        B.Set(db, "characterSkinInfos", infos);
        B.Set(db, "defaultEnabledBones", new List<string> { "head", "body" });
        B.Set(db, "commonMascotsMaterial", B.Material("CommonMascots"));
        B.Set(db, "commonMascotsMaterialMask", new Texture2D(64, 64) { name = "CommonMask" });
        B.Set(db, "allWhite", new Texture2D(4, 4) { name = "AllWhite" });
        B.Set(db, "blackMaterial", B.Material("Black"));
        return db;
    }
}
