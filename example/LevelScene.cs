// The "Level1".."Level6" scenes: one builder and a small table of per-level numbers. Level 1 adds
// the tutorial, level 6 the story of the king's cart and the final boss.
using System.Collections.Generic;
using System.Linq;
using ELRAREX;
using TMPro;
using TMPro.Examples;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

public static class LevelScene
{
    record Row(int[] Waves, int Paths, int MaxOnScreen, int EnemyHp, int EnemyAttack, int BossHp, int BossAttack,
               int Minions, int KingHealth, int HeroHealth, int HeroAttack);

    static readonly Row[] Levels =
    {
        //      enemies per wave    paths max hp  atk  boss atk minions king hero atk
        new Row(new[] { 3, 3 },     1,    4,  30, 8,   150, 15, 2,      300, 100, 10),
        new Row(new[] { 3, 4 },     2,    5,  35, 8,   180, 15, 2,      300, 110, 11),
        new Row(new[] { 3, 3, 4 },  2,    5,  40, 9,   200, 16, 3,      320, 120, 12),
        new Row(new[] { 4, 8, 4 },  2,    6,  45, 9,   230, 17, 3,      340, 130, 13),
        new Row(new[] { 4, 4, 1 },  2,    6,  50, 10,  260, 18, 4,      360, 140, 14),
        new Row(new[] { 3, 3 },     2,    5,  40, 8,   300, 15, 0,      500, 150, 15),
    };

    static readonly Vector2[][] PathPoints =
    {
        new[] { V(-9.5f, 2.5f), V(-4, 2.5f), V(0, 1), V(4, 0), V(6.6f, -0.4f) },
        new[] { V(-9.5f, -3), V(-4, -3), V(0, -2), V(4, -1), V(6.6f, -0.8f) },
    };
    static readonly Vector2[][] StoryPathPoints =
    {
        new[] { V(-9.5f, 1), V(-3, 1), V(2, 0), V(8, -1.2f), V(13, -1.2f) },
        new[] { V(-9.5f, -3.5f), V(-3, -3.5f), V(2, -2.5f), V(8, -1.8f), V(13, -1.8f) },
    };
    static readonly Vector2[] Sites = { V(-5, 0), V(-1, -0.5f), V(3, 2.5f), V(3, -3) };
    static readonly Vector2[] StorySites = { V(-2, -1.2f), V(5, 1.5f), V(4, -4) };
    static readonly Vector2[] HiddenStorySites = { V(8, 1.2f), V(10, -3.5f) };

    static Vector2 V(float x, float y) { return new Vector2(x, y); }

    public static void Register()
    {
        for (int n = 1; n <= Levels.Length; n++)
        {
            int level = n;
            StandIn.RegisterScene("Level" + level, () => Create(level));
        }
    }

    static void Create(int level)
    {
        Row row = Levels[level - 1];
        bool story = level == 6;

        GameObject cameraObject = Build.Obj("Main Camera");
        cameraObject.tag = "MainCamera";
        cameraObject.transform.position = new Vector3(0, 0, -10);
        cameraObject.AddComponent<Camera>();
        var dragCamera = Build.Add<DragCamera>(cameraObject, ("leftClampX", story ? 0f : -2f), ("rightClampX", story ? 17f : 2f),
            ("bottomClampY", -1f), ("topClampY", 1f));
        dragCamera.enabled = level != 1 && !story;
        Build.Add<CameraAdjustmentPerDevice>(cameraObject, ("cameraSize", 5.3f));

        GameObject music = Build.Obj("AudioTrackController", active: level != 1);
        var musicSource = music.AddComponent<AudioSource>();
        musicSource.clip = Build.Clip("Level" + level + "Music");
        musicSource.playOnAwake = !story;   // the story's director starts it
        Build.Add<AudioTrackController>(music, ("player", musicSource), ("winTrack", Build.Clip("WinTrack")),
            ("lossTracks", new[] { Build.Clip("LossTrack1"), Build.Clip("LossTrack2") }));

        Ground("Ground", 9, 8, -0.75f, 36, 7.5f);
        Ground("Hills", 8, 8, 4, 36, 2);

        // The king's tower, on the cart in the story.
        GameObject cart = null;
        Transform kingParent = null;
        if (story)
        {
            cart = Build.Obj("KingHorseCart", null, 3, -1.5f);
            Clips(cart, "Idle", ("Idle", 1f, true), ("Walk", 1f, true));
            Build.Box(cart, 1.5f, 1);
            cart.AddComponent<BuiltSiteRevealer>();
            kingParent = cart.transform;
        }
        Tower king = KingTower(kingParent, story ? V(0, 0.3f) : V(7.5f, -0.5f), story);

        // Paths with their spawn buttons.
        var paths = new List<Path>();
        var spawnButtons = new List<SpawnButton>();
        Vector2[][] points = story ? StoryPathPoints : PathPoints;
        for (int p = 0; p < row.Paths; p++)
        {
            paths.Add(MakePath("Path" + (p + 1), points[p]));
            spawnButtons.Add(MakeSpawnButton("SpawnButton" + (p + 1), points[p][0] + V(1.5f, 0.8f)));
        }

        // Enemies, bosses and minions.
        GameObject orc = EnemyPrefab("Orc", row.EnemyHp, row.EnemyAttack, 1f, EnemyType.normal);
        GameObject brute = EnemyPrefab("Brute", row.EnemyHp * 3 / 2, row.EnemyAttack + 2, 0.7f, EnemyType.normal);
        GameObject[] waveEnemies = row.Waves.Select((_, w) => w % 2 == 0 ? orc : brute).ToArray();
        GameObject boss = EnemyPrefab(story ? "FinalBoss" : "Boss", row.BossHp, row.BossAttack, story ? 0.6f : 0.8f,
            story ? EnemyType.finalboss : EnemyType.boss);
        GameObject minion = EnemyPrefab("Minion", row.EnemyHp / 2, row.EnemyAttack / 2, 1.2f, EnemyType.normal);

        // Canvas: labels, power bar, buttons.
        GameObject canvas = Build.Obj("Canvas");
        canvas.AddComponent<Canvas>();
        Text health = Build.Label("Health", canvas.transform);
        Text kills = Build.Label("Kills", canvas.transform, "0");
        Text wave = Build.Label("Wave", canvas.transform);
        Image powerBar = Build.Image("PowerBar", canvas.transform, 0.1f);
        Animator powerAnim = Clips(powerBar.gameObject, "Idle", ("Idle", 1f, true), ("Buzz", 0.3f, false));
        GameObject dimBlack = Build.Image("DimBlack", canvas.transform, active: false).gameObject;

        GameObject gameManagerObject = Build.Obj("GameManager");
        var gameManager = gameManagerObject.AddComponent<GameManager>();
        UiPrefabs.Button("PauseButton", canvas.transform, "Pause", gameManager, "PauseCurrentLevel");
        Button speed = UiPrefabs.Button("SpeedButton", canvas.transform, "Speed", gameManager, "SpeedUpGamePlay");
        TextMeshProUGUI speedText = UiPrefabs.Tmp("SpeedText", speed.transform, ">>");

        GameObject[] towers = { AnimatedTowerPrefab("MonkeyTower", 1, proType.arrow, 10, 1f, 2.8f),
                                AnimatedTowerPrefab("SageTower", 2, proType.ice, 8, 1.2f, 2.5f),
                                AnimatedTowerPrefab("EsseyTower", 3, proType.fireball, 15, 1.5f, 3f) };
        GameObject xground = XgroundMarker();
        GodPowerManager godPowers = GodPowers(canvas.transform, xground, powerAnim, out GameObject godDock);
        GameObject towerDock = TowerDock(canvas.transform, towers);
        Hero(canvas.transform, xground, out GameObject heroButton, out GameObject heroPowers);

        // Build sites.
        GameObject sites = Build.Obj("BuildSites", active: level != 1);
        Vector2[] sitePoints = story ? StorySites : Sites;
        for (int s = 0; s < sitePoints.Length; s++)
            BuildSite("BuildSite" + (s + 1), sites.transform, sitePoints[s], towers, powerAnim, true);

        GameObject confetti = Build.Obj("ConfettiCanon", active: false);
        confetti.AddComponent<UnscaledTimeParticle>();
        GameObject iceBurst = Burst("IceBurst", null);

        Build.Add<GameManager>(gameManagerObject, ("currentLevel", level),
            ("totalWaves", row.Waves.Length), ("maxEnemiesOnScreen", row.MaxOnScreen), ("totalEnemiesPerWave", row.Waves),
            ("enemies", waveEnemies), ("enemyBossPrefab", boss),
            ("enemyBossMinioinPrefab", Enumerable.Repeat(minion, row.Minions).ToArray()),
            ("paths", paths), ("spawnButtonScripts", spawnButtons.ToArray()),
            ("godPowerManager", godPowers), ("canVas", canvas.GetComponent<Canvas>()), ("dimBlack", dimBlack),
            ("kingTowerScript", king), ("playerHealthLabel", health), ("enemyKilledLabel", kills), ("currentWaveLabel", wave),
            ("powerUpBlockImage", powerBar), ("speedUpTextTM", speedText), ("confetiCanon", confetti), ("iceBurst", iceBurst),
            ("startGameSound", Build.Clip("StartGame")), ("bossSpawnSound", Build.Clip("BossSpawn")),
            ("summoningSound", Build.Clip("Summoning")), ("maxDiamondEarnedPerLevel", 3));

        SceneHelpers(level);
        if (level == 1) Tutorial(dragCamera, sites, canvas, music);
        if (story)
        {
            Build.Add<GameManager>(gameManagerObject,
                ("enemyBossMinions", new[] { minion, orc, brute }),
                ("finalBossWayPoints", Route("FinalBossRoute", V(22, -1.5f), V(22, -1.5f), V(21.9f, -1.5f), V(18, -1.5f), V(12.8f, -1.5f))),
                ("finalBossMinionWayPoints1", Route("MinionRoute1", V(20, 1), V(20, 1), V(19.9f, 1), V(13, -1))),
                ("finalBossMinionWayPoints2", Route("MinionRoute2", V(20, -3.5f), V(20, -3.5f), V(19.9f, -3.5f), V(13, -2))));
            Story(cart, sites.transform, towers, powerAnim, music, new[] { godDock, towerDock }, heroButton, heroPowers);
        }
    }

    // ------------------------------------------------------------------ small helpers

    static GameObject At(GameObject go, float z)
    {
        Vector3 p = go.transform.localPosition;
        go.transform.localPosition = new Vector3(p.x, p.y, z);
        return go;
    }

    static T Data<T>(params (string field, object value)[] fields) where T : new()
    {
        var data = new T();
        foreach (var (field, value) in fields) Build.Set(data, field, value);
        return data;
    }

    /// <summary>An animator with its states: (name, length, loop); a state that does not loop returns to the default.</summary>
    static Animator Clips(GameObject go, string defaultState, params (string state, float length, bool loop)[] states)
    {
        var anim = go.AddComponent<Animator>();
        anim.defaultState = defaultState;
        foreach (var (state, length, loop) in states) anim.AddClip(state, length, loop, loop ? null : defaultState);
        return anim;
    }

    static (Image filler, Image unfill) Cooldown(Transform button)
    {
        return (Build.Image("Filler", button, 0, active: false), Build.Image("Unfill", button, 1, active: false));
    }

    static GameObject Lock(string name, Transform parent, bool active)
    {
        GameObject lockImage = Build.Image(name, parent, active: active).gameObject;
        Build.Label(name + "Text", lockImage.transform, "locked");
        return lockImage;
    }

    static void Ground(string name, int layer, float x, float y, float width, float height)
    {
        GameObject ground = At(Build.Obj(name, null, x, y), 1);
        ground.layer = layer;
        Build.Box(ground, width, height);
    }

    static Transform[] Route(string name, params Vector2[] points)
    {
        GameObject route = Build.Obj(name);
        return points.Select((p, i) => Build.Obj(name + "Point" + i, route.transform, p.x, p.y).transform).ToArray();
    }

    /// <summary>An effect that plays once when shown and hides itself (IceBurst.HideSelf).</summary>
    static GameObject Burst(string name, Transform parent)
    {
        GameObject burst = Build.Obj(name, parent, active: false);
        burst.AddComponent<SpriteRenderer>();
        Clips(burst, "Burst", ("Burst", 0.5f, false)).clips["Burst"].MessageAt(0.5f, "HideSelf");
        burst.AddComponent<IceBurst>();
        return burst;
    }

    /// <summary>A text that pops up over a character, follows its flip and hides itself.</summary>
    static GameObject TextPopup(string name, Transform parent, string text, float seconds = 1)
    {
        GameObject popup = Build.Obj(name, parent, 0, 1.2f, active: false);
        popup.AddComponent<TextMeshPro>().text = text;
        Clips(popup, "Show", ("Show", seconds, false)).clips["Show"].MessageAt(seconds, "HideSelf");
        popup.AddComponent<TextTMFX>();
        return popup;
    }

    static GameObject SpritePopup(string name, Transform parent)
    {
        GameObject popup = Build.Obj(name, parent, 0, 1.2f, active: false);
        var sprite = popup.AddComponent<SpriteRenderer>();
        sprite.sprite = Build.Sprite(name);
        Clips(popup, "Show", ("Show", 1f, false)).clips["Show"].MessageAt(1f, "HideSelf");
        Build.Add<SpriteOnoFX>(popup, ("spriteRenderer", sprite));
        return popup;
    }

    static HealthBar Bar(string name, Transform parent, float y)
    {
        GameObject bar = Build.Obj(name, parent, 0, y);
        bar.transform.localScale = new Vector3(1, 0.1f, 1);
        bar.AddComponent<SpriteRenderer>();
        return bar.AddComponent<HealthBar>();
    }

    static void Sorted(GameObject go, bool isStatic)
    {
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<SortingGroup>();
        Build.Add<SpriteSortingGroup>(go, ("isStatic", isStatic));
    }

    // ------------------------------------------------------------------ paths

    static Path MakePath(string name, Vector2[] points)
    {
        GameObject path = Build.Obj(name);
        for (int lane = 0; lane < 2; lane++)
        {
            GameObject pathway = Build.Obj(name + "Lane" + (lane + 1), path.transform);
            pathway.AddComponent<Pathway>();
            float dy = lane == 0 ? 0.25f : -0.25f;
            for (int i = 0; i < points.Length; i++)
                Build.Obj("Waypoint" + (i + 1), pathway.transform, points[i].x, points[i].y + dy).AddComponent<Waypoint>();
        }
        return path.AddComponent<Path>();
    }

    static SpawnButton MakeSpawnButton(string name, Vector2 at)
    {
        GameObject go = Build.Obj(name, null, at.x, at.y, active: false);
        go.AddComponent<Canvas>();
        Image filler = Build.Image("Filler", go.transform, 0);
        Image unfill = Build.Image("Unfill", go.transform, 1);
        Clips(go, "Idle", ("Idle", 1f, true), ("FadeOut", 0.5f, false));
        return Build.Add<SpawnButton>(go, ("filler", filler), ("unfill", unfill));
    }

    // ------------------------------------------------------------------ enemies

    static GameObject EnemyPrefab(string name, int hp, int attack, float speed, EnemyType type)
    {
        return Build.Prefab(() =>
        {
            // Authored facing left; Enemy.Start turns it to face right, along its path.
            GameObject go = Build.Obj(name);
            go.transform.localScale = new Vector3(-1, 1, 1);
            go.tag = "Enemy";
            Build.Box(go, 0.6f, 0.8f);
            Sorted(go, false);
            var audio = go.AddComponent<AudioSource>();
            Animator anim = Clips(go, "Walking", ("Walking", 1f, true), ("Attack", 1f, true), ("Die", 1f, false));
            anim.clips["Attack"].SetActiveAt(0.4f, "Sword", true).SetActiveAt(0.6f, "Sword", false);
            anim.clips["Die"].next = null;
            anim.clips["Die"].SetActiveAt(0, "Sword", false);
            anim.MapTrigger("Walk", "Walking");

            GameObject sword = Build.Obj("Sword", go.transform, active: false);
            sword.tag = "EnemySword";
            Build.Box(sword, 1.4f, 0.6f);

            HealthBar bar = Bar("HealthBar", go.transform, 0.6f);
            GameObject damageHolder = Build.Obj("DamageHolder", go.transform, 0, 0.9f);
            GameObject damage = Build.Obj("Damage", damageHolder.transform);
            damage.AddComponent<TextMesh>();
            damage.AddComponent<SortingLayerExposer>();
            Clips(damage, "Idle", ("Idle", 1f, true), ("FloatUp", 0.5f, false)).clips["FloatUp"].MessageAt(0.5f, "IsFinishAnimating");
            var deduction = damage.AddComponent<HealthDeduction>();

            GameObject effects = Build.Obj("Effects", go.transform);
            GameObject dust = Build.Obj("Dust", effects.transform, 0, -0.4f);
            dust.AddComponent<ParticleSystem>();
            dust.AddComponent<ParticleLocalScaleFix>();

            var words = new List<GameObject> { TextPopup("DeathText", go.transform, "Argh!") };
            GameObject weapon = null;
            if (type != EnemyType.normal)
            {
                foreach (string word in new[] { "Boom", "Zap", "Crack", "Doom" }) words.Add(SpritePopup(word, go.transform));
                weapon = Build.Obj("MagicWeapon", go.transform, 0.3f, 0.3f);
                Build.Add<MagicWeapon>(weapon, ("magicProjectile1", MagicProjectilePrefab("MagicBolt", 8)),
                    ("magicProjectile2", MagicProjectilePrefab("MagicFire", 10)), ("magicProjectile3", MagicProjectilePrefab("MagicIce", 6)),
                    ("magicProjectile4", MagicProjectilePrefab("MagicSkull", 12)));
            }

            Build.Add<Enemy>(go, ("enemyType", type), ("healthPoints", hp), ("attackStrength", attack), ("speed", speed),
                ("HealthBarScript", bar), ("healthDeductionScript", deduction), ("enableHealthDeduction", true),
                ("Onomatopoeia", words.ToArray()), ("magicWeapon", weapon), ("magicAttackTimer", 3f),
                ("numberOfMagicAttacks", type == EnemyType.finalboss ? 4 : 2),
                ("audioPlayer", audio), ("arrowImpactSound", Build.Clip("ArrowImpact")), ("iceImpactSound", Build.Clip("IceImpact")),
                ("fireballImpactSound", Build.Clip("FireballImpact")), ("starburstImpactSound", Build.Clip("StarburstImpact")),
                ("deadSound", Build.Clip("EnemyDead")));
            return go;
        });
    }

    static GameObject MagicProjectilePrefab(string name, int strength)
    {
        return Build.Prefab(() =>
        {
            GameObject go = Build.Obj(name);
            go.tag = "EnemyMagicProjectile";
            go.AddComponent<SpriteRenderer>();
            Build.Circle(go, 0.25f);
            Build.Add<MagicProjectile>(go, ("attackStrength", strength), ("speed", 4f));
            return go;
        });
    }

    static GameObject ProjectilePrefab(string name, proType type, int strength, float speed, float radius = 0.2f)
    {
        return Build.Prefab(() =>
        {
            GameObject go = Build.Obj(name);
            go.tag = "Projectile";
            var sprite = go.AddComponent<SpriteRenderer>();
            Build.Circle(go, radius);
            GameObject explosion = type == proType.ice || type == proType.fireball || type == proType.starburst
                ? Burst("Explosion", go.transform) : null;
            Build.Add<Projectile>(go, ("attackStrength", strength), ("projectileType", type), ("explosion", explosion),
                ("spriteRenderer", sprite), ("speed", speed));
            return go;
        });
    }

    // ------------------------------------------------------------------ towers

    static Tower KingTower(Transform parent, Vector2 at, bool onCart)
    {
        GameObject go = Build.Obj("KingTower", parent, at.x, at.y);
        go.tag = "Tower";
        Build.Box(go, 1.4f, 1.6f);
        Sorted(go, !onCart);
        var audio = go.AddComponent<AudioSource>();
        audio.clip = Build.Clip("KingShot");
        audio.playOnAwake = false;
        Clips(go, "Idle", ("Idle", 1f, true), ("Attack", 0.5f, true), ("Walk", 1f, true), ("Taunt1", 1f, false), ("Taunt2", 1f, false));
        go.AddComponent<KingTowerAnimator>();
        Build.Image("HealthBackground", go.transform).transform.localPosition = new Vector3(0, 1.1f, 0);
        HealthBar bar = Bar("HealthBar", go.transform, 1.1f);
        GameObject muzzle = Build.Obj("Muzzle", go.transform, 0, 0.6f);
        string[] shouts = { "...", "Hold the line!", "For the kingdom!", "Archers, fire!", "Stand firm!" };
        Build.Add<Exclamation>(go, ("Onomatopoeia", shouts.Select((s, i) => TextPopup("Shout" + i, go.transform, s, 1.5f)).ToArray()),
            ("exclamTimer", 8f));
        List<TowerLevel> levels = Levels.Select(r => Data<TowerLevel>(("timeBetweenAttacks", 1f), ("attackRadius", 3f),
            ("health", r.KingHealth))).ToList();
        return Build.Add<Tower>(go, ("isOnTheHorseCart", onCart), ("towerLevels", levels),
            ("projectilePrefab", ProjectilePrefab("KingArrow", proType.arrow, 5, 8)), ("projectileLocation", muzzle.transform),
            ("HealthBarScript", bar), ("audioPlayer", audio));
    }

    static GameObject AnimatedTowerPrefab(string name, int cost, proType type, int strength, float rate, float radius)
    {
        GameObject projectile = ProjectilePrefab(name + "Shot", type, strength, 7);
        return Build.Prefab(() =>
        {
            GameObject go = Build.Obj(name);
            Sorted(go, true);
            var audio = go.AddComponent<AudioSource>();
            audio.clip = Build.Clip(name + "Shot");
            audio.playOnAwake = false;
            Clips(go, "Idle", ("Idle", 1f, true), ("Attack", 0.3f, false));
            GameObject muzzle = Build.Obj("Muzzle", go.transform, 0, 0.5f);
            List<AnimatedTowerLevel> levels = Levels.Select(r => Data<AnimatedTowerLevel>(("timeBetweenAttacks", rate),
                ("attackRadius", radius), ("health", 100))).ToList();
            Build.Add<AnimatedTower>(go, ("towerLevels", levels), ("projectilePrefab", projectile),
                ("projectileLocation", muzzle.transform), ("towerBuiltCost", cost));
            return go;
        });
    }

    static readonly (string name, string caption, UnlockPowerButtonType type, float x, float y)[] PanelButtons =
    {
        ("BuildMonkeyTower", "Monkey Tower", UnlockPowerButtonType.monkeytower, -1, 1),
        ("BuildSageTower", "Sage Tower", UnlockPowerButtonType.sagetower, 0, 1.2f),
        ("BuildEsseyTower", "Essey Tower", UnlockPowerButtonType.esseytower, 1, 1),
    };

    /// <summary>A world-space button: a collider with a caption that `show` prints while it is shown.</summary>
    static GameObject WorldButton(string name, Transform parent, float x, float y, string caption)
    {
        GameObject button = Build.Obj(name, parent, x, y);
        Build.Box(button, 0.6f, 0.6f);
        button.AddComponent<TextMesh>().text = caption;
        return button;
    }

    static GameObject BuildSite(string name, Transform parent, Vector2 at, GameObject[] towers, Animator powerAnim, bool active)
    {
        GameObject site = At(Build.Obj(name, parent, at.x, at.y, active), -1);
        site.tag = "BuiltSite";
        Build.Box(site, 1, 1);
        GameObject sign = Build.Obj("AddSign", site.transform);
        sign.AddComponent<SpriteRenderer>();
        GameObject ring = Build.Obj("RangeRing", site.transform);
        ring.AddComponent<SpriteRenderer>();

        GameObject buildPanel = At(Build.Obj("BuildPanel", site.transform, active: false), -1);
        for (int i = 0; i < towers.Length; i++)
        {
            var (buttonName, caption, type, x, y) = PanelButtons[i];
            GameObject button = WorldButton(buttonName, buildPanel.transform, x, y, caption);
            GameObject unlockLabel = Build.Obj(buttonName + "Lock", button.transform);
            unlockLabel.AddComponent<TextMesh>().text = "locked";
            Build.Add<TowerButton>(button, ("unlockPowerButtonType", type), ("towerPrefab", towers[i]),
                ("parentBuildGroundTransform", site.transform), ("unlockLabel", unlockLabel), ("powerUpAnim", powerAnim));
        }
        GameObject close = WorldButton("BuildClose", buildPanel.transform, 0, -1, "Close");
        Build.Add<TowerButton>(close, ("isClosePanelButton", true), ("parentBuildGroundTransform", site.transform),
            ("powerUpAnim", powerAnim));

        GameObject sellPanel = At(Build.Obj("SellPanel", site.transform, active: false), -1);
        GameObject sell = WorldButton("SellButton", sellPanel.transform, 0, 1, "Sell");
        Build.Add<SellButton>(sell, ("addSignStick", sign), ("attackRadius", ring));
        GameObject sellClose = WorldButton("SellClose", sellPanel.transform, 0, -1, "Close");
        Build.Add<CloseSellButton>(sellClose, ("parentPanel", sellPanel));

        Build.Add<BuildGround>(site, ("buildPanel", buildPanel), ("sellPanel", sellPanel), ("addSignStick", sign), ("attackRadius", ring));
        return site;
    }

    static GameObject TowerDock(Transform canvas, GameObject[] towers)
    {
        GameObject dock = Build.Obj("TowerDock", canvas);
        GameObject managerObject = Build.Obj("TowerManager");
        managerObject.AddComponent<SpriteRenderer>().enabled = false;
        var manager = managerObject.AddComponent<TowerManager>();
        foreach (GameObject tower in towers)
        {
            Button button = UiPrefabs.Button("Drag" + tower.name, dock.transform, tower.name);
            var towerBtn = Build.Add<TowerBtn>(button.gameObject, ("towerObject", tower), ("dragSprite", Build.Sprite(tower.name)));
            button.onClick.AddPersistentListener(manager, "selectedTower", towerBtn);
        }
        return dock;
    }

    // ------------------------------------------------------------------ god powers

    static GameObject XgroundMarker()
    {
        GameObject xground = Build.Obj("Xground", active: false);
        GameObject mark = Build.Obj("Mark", xground.transform, active: false);
        mark.AddComponent<TextMesh>().text = "X";
        Animator anim = Clips(xground, "Idle", ("Idle", 1f, true), ("Bubble", 0.5f, false));
        anim.clips["Bubble"].SetActiveAt(0, "Mark", true).SetActiveAt(0.5f, "Mark", false);
        Build.Add<Xground>(xground, ("anim", anim));
        return xground;
    }

    static ObjectPoolScript Pool(string name, GodProType type, GameObject prefab, int amount, string objectName)
    {
        return Build.Add<ObjectPoolScript>(Build.Obj(name), ("pooledObjectType", type), ("pooledObject", prefab),
            ("pooledAmount", amount), ("objectName", objectName));
    }

    static GodPowerManager GodPowers(Transform canvas, GameObject xground, Animator powerAnim, out GameObject dock)
    {
        GameObject fireball = ProjectilePrefab("Fireball", proType.godpower, 25, 0, 0.4f);
        Clips(fireball, "Fall", ("Fall", 1f, true), ("explode", 0.5f, false));

        GameObject managerObject = Build.Obj("GodPowerManager");
        managerObject.AddComponent<SpriteRenderer>().enabled = false;
        var audio = managerObject.AddComponent<AudioSource>();
        var manager = Build.Add<GodPowerManager>(managerObject, ("powerUpAnim", powerAnim), ("xground", xground),
            ("fireBallPoolObjectScript", Pool("FireballPool", GodProType.fireballs, fireball, 5, "Fireball")),
            ("arrowRainsPoolObjectScript", Pool("ArrowRainPool", GodProType.arrowrains,
                ProjectilePrefab("RainArrow", proType.arrow, 12, 10), 5, "RainArrow")),
            ("LightningSpherePoolObjectScript", Pool("LightningPool", GodProType.lightningsphere,
                ProjectilePrefab("LightningSphere", proType.godpower, 40, 0, 1.5f), 1, "LightningSphere")),
            ("audioPlayer", audio), ("fireballRainSound", Build.Clip("FireballRain")), ("fireballImpactSound", Build.Clip("FireballImpact")),
            ("arrowRainSound", Build.Clip("ArrowRain")), ("lightningSphereSound", Build.Clip("LightningSphere")));

        dock = Build.Obj("GodPowers", canvas);
        foreach (var (name, type, price) in new[] { ("Fireballs", GodProType.fireballs, 3f), ("ArrowRain", GodProType.arrowrains, 4f),
                                                    ("Lightning", GodProType.lightningsphere, 5f) })
        {
            Button button = UiPrefabs.Button(name + "Button", dock.transform, name);
            var (filler, unfill) = Cooldown(button.transform);
            Button close = UiPrefabs.Button(name + "Close", button.transform, "x", active: false);
            var power = Build.Add<GodPowerBtn>(button.gameObject, ("filler", filler), ("unfill", unfill),
                ("dragSprite", Build.Sprite(name)), ("godProjectileType", type), ("godPowerBtnBuildPrice", price),
                ("closeButton", close.gameObject), ("lockImageGameObject", Lock(name + "Lock", button.transform, false)));
            button.onClick.AddPersistentListener(manager, "selectedPower", power);
            close.onClick.AddPersistentListener(manager, "selectedPower", power);
        }
        return manager;
    }

    // ------------------------------------------------------------------ the hero

    static GameObject MonkeyPrefab(string name, bool hero, List<MonkeyLevel> levels)
    {
        return Build.Prefab(() =>
        {
            GameObject go = Build.Obj(name);
            Sorted(go, false);
            var audio = go.AddComponent<AudioSource>();
            Animator anim = Clips(go, "Idle", ("Idle", 1f, true), ("Taunt", 1f, true), ("Walk", 0.6f, true), ("Attack", 0.8f, true),
                ("Berserk", 0.4f, true), ("MonkeyDie", 1f, false), ("Healing", 1f, true));
            anim.clips["Attack"].SetActiveAt(0.3f, "Sword", true).SetActiveAt(0.5f, "Sword", false);
            anim.clips["Berserk"].SetActiveAt(0.15f, "Sword", true).SetActiveAt(0.25f, "Sword", false);
            anim.clips["MonkeyDie"].next = null;
            anim.clips["MonkeyDie"].SetActiveAt(0, "Sword", false);

            GameObject body = Build.Obj("MonkeyPlayer", go.transform);
            body.tag = "MonkeyPlayer";
            Build.Box(body, 0.5f, 0.7f);
            body.AddComponent<MonkeyPlayer>();
            GameObject detection = Build.Obj("EnemyDetection", go.transform);
            Build.Circle(detection, 1.5f);
            detection.AddComponent<MonkeyEnemyDetection>();
            GameObject sword = Build.Obj("Sword", go.transform, active: false);
            sword.tag = "MonkeySword";
            Build.Box(sword, 1.2f, 0.6f);
            Build.Obj("HealingPortalPosition", go.transform, 0, -0.3f);
            GameObject bananas = Build.Obj("Bananas", go.transform, 0, 0.8f, active: false);
            bananas.AddComponent<SpriteRenderer>();

            Build.Add<Monkey>(go, ("monkeyLevels", levels), ("attackRadius", 1.5f), ("speed", 1.2f), ("bananas", bananas),
                ("audioPlayer", audio), ("hitSound", Build.Clip("MonkeyHit")), ("deadSound", Build.Clip("MonkeyDead")));
            Build.Add<AIStates>(go, ("isHanuman", hero));
            return go;
        });
    }

    static void Hero(Transform canvas, GameObject xground, out GameObject heroButton, out GameObject heroPowers)
    {
        List<MonkeyLevel> heroLevels = Levels.Select(r => Data<MonkeyLevel>(("health", r.HeroHealth), ("attackStrength", r.HeroAttack))).ToList();
        List<MonkeyLevel> minionLevels = Levels.Select(r => Data<MonkeyLevel>(("health", r.HeroHealth / 2), ("attackStrength", r.HeroAttack / 2))).ToList();
        GameObject healingPortal = Build.Prefab(() =>
        {
            GameObject portal = Build.Obj("HealingPortal");
            portal.AddComponent<SpriteRenderer>();
            Build.Circle(portal, 1);
            Build.Add<HealingTrigger>(portal, ("healpoint", 30));
            return portal;
        });

        GameObject managerObject = Build.Obj("MonkeyBtnManager");
        managerObject.AddComponent<SpriteRenderer>().enabled = false;
        var audio = managerObject.AddComponent<AudioSource>();
        GameObject dust = Build.Obj("DustFX", active: false);
        dust.AddComponent<ParticleSystem>();

        heroPowers = Build.Obj("HanumanPowers", canvas);
        heroPowers.AddComponent<HanumanPowers>();
        Animator powersAnim = Clips(heroPowers, "Hidden", ("Hidden", 1f, true), ("Expand", 0.3f, true), ("Shrink", 0.3f, true));
        powersAnim.clips["Expand"].SetActiveAt(0, "Buttons", true);
        powersAnim.clips["Shrink"].SetActiveAt(0, "Buttons", false);
        GameObject buttons = Build.Obj("Buttons", heroPowers.transform, active: false);

        var manager = managerObject.AddComponent<MonkeyBtnManager>();
        HanumanPowerBtn teleport = null;
        foreach (var (name, type, method) in new[] { ("Summon", HanumanPowerType.summon, "Summon"), ("Healing", HanumanPowerType.healing, "Healing"),
                                                     ("Berserk", HanumanPowerType.berserk, "Berserk"), ("Teleport", HanumanPowerType.teleport, "Teleport") })
        {
            Button button = UiPrefabs.Button(name + "Button", buttons.transform, name);
            var (filler, unfill) = Cooldown(button.transform);
            Button close = UiPrefabs.Button(name + "Close", button.transform, "x", active: false);
            var power = Build.Add<HanumanPowerBtn>(button.gameObject, ("filler", filler), ("unfill", unfill), ("powerType", type),
                ("closeBtn", close.gameObject), ("lockImageGameObject", Lock(name + "Lock", button.transform, false)));
            button.onClick.AddPersistentListener(manager, method, power);
            close.onClick.AddPersistentListener(manager, method, power);
            if (type == HanumanPowerType.teleport) teleport = power;
        }

        Button hero = UiPrefabs.Button("HeroButton", canvas, "Hero");
        heroButton = hero.gameObject;
        var (heroFiller, heroUnfill) = Cooldown(hero.transform);
        GameObject ring = Build.Image("SelectionRing", hero.transform, active: false).gameObject;
        var monkeyBtn = Build.Add<MonkeyBtn>(heroButton, ("SelectionRing", ring), ("filler", heroFiller), ("unfill", heroUnfill),
            ("monkeyPrefab", MonkeyPrefab("Monkey", true, heroLevels)), ("dragSprite", Build.Sprite("Hero")), ("monkeyBuiltPrice", 5f));
        hero.onClick.AddPersistentListener(manager, "selectedMonkey", monkeyBtn);

        Build.Add<MonkeyBtnManager>(managerObject, ("healingPortalPrefab", healingPortal),
            ("minionPrefab", MonkeyPrefab("MonkeyMinion", false, minionLevels)), ("hanumanPowers", heroPowers),
            ("teleportBtnScript", teleport), ("xground", xground), ("dustFX", dust),
            ("iceBurst", new[] { Burst("SummonBurst1", null), Burst("SummonBurst2", null) }), ("audioPlayer", audio),
            ("summoningSound", Build.Clip("Summoning")), ("teleportSound", Build.Clip("Teleport")), ("healingSound", Build.Clip("Healing")),
            ("berserkSound", Build.Clip("Berserk")), ("dizzySound", Build.Clip("Dizzy")), ("reviveSound", Build.Clip("Revive")));
    }

    // ------------------------------------------------------------------ scene helpers, tutorial, story

    static void SceneHelpers(int level)
    {
        GameObject bird = Build.Obj("OrangeBird", null, -6, 3.5f);
        bird.AddComponent<SpriteRenderer>();
        Build.Add<animal_orange_bird>(bird, ("endPosition", new Vector3(-3, 6, 0)));
        if (level == 3) Build.Add<Benchmark03>(Build.Obj("LabelSpawner"), ("SpawnType", 0), ("NumberOfNPC", 3));
    }

    static void Tutorial(DragCamera dragCamera, GameObject sites, GameObject canvas, GameObject music)
    {
        // The panel fades in once the loading block is gone, so the tutorial's freeze holds.
        GameObject tutorialCanvas = Build.Obj("TutorialCanvas");
        tutorialCanvas.AddComponent<Canvas>();
        Animator fade = Clips(tutorialCanvas, "FadeIn", ("FadeIn", 0.5f, false));
        fade.updateMode = AnimatorUpdateMode.UnscaledTime;
        fade.clips["FadeIn"].SetActiveAt(0.5f, "TutorialPanel", true);
        GameObject panel = Build.Obj("TutorialPanel", tutorialCanvas.transform, active: false);
        Build.Label("TutorialText", panel.transform,
            "Enemies walk the road to the king. Tap a build site to build a tower, place the hero on the ground, cast god powers. Press OK to start.");
        var tutorial = Build.Add<Tutorial>(panel, ("dragCamera", dragCamera), ("BuitSites", sites),
            ("TutorialCanvas", tutorialCanvas), ("GameCanvas", canvas), ("audioTrackController", music));
        UiPrefabs.Button("TutorialOkButton", panel.transform, "OK", tutorial, "HideSelf");
    }

    static GameObject Dialog(string name, Transform parent, string text, int action)
    {
        GameObject dialog = Build.Obj(name, parent, active: false);
        GameObject line = Build.Obj(name + "Text", dialog.transform);
        line.AddComponent<TextMeshPro>().text = text;
        Build.Add<CustomTeleType>(line, ("teleTypeAction", action));
        return dialog;
    }

    static void Story(GameObject cart, Transform sites, GameObject[] towers, Animator powerAnim, GameObject music, GameObject[] docks, GameObject heroButton, GameObject heroPowers)
    {
        Build.Add<KingHorseCart>(cart, ("wayPoints", Route("CartRoute", V(3, -1.5f), V(12, -1.5f))), ("speed", 0.2f));
        for (int s = 0; s < HiddenStorySites.Length; s++)
        {
            GameObject site = BuildSite("HiddenBuildSite" + (s + 1), sites, HiddenStorySites[s], towers, powerAnim, false);
            GameObject placeholder = Build.Obj("SiteToBeRevealed" + (s + 1), null, HiddenStorySites[s].x, -1.5f);
            placeholder.tag = "BuiltSiteToBeReveal";
            Build.Box(placeholder, 0.5f, 0.5f);
            Build.Add<BuildGroundToBeReveal>(placeholder, ("buildGround", site));
        }

        GameObject dummy = Build.Obj("DummyBoss", null, 16, -1.5f);
        dummy.AddComponent<SpriteRenderer>();
        GameObject guards = Build.Obj("DummyGuards");
        Build.Obj("Guard1", guards.transform, 17.5f, -0.5f).AddComponent<SpriteRenderer>();
        Build.Obj("Guard2", guards.transform, 17.5f, -2.5f).AddComponent<SpriteRenderer>();
        GameObject fleeing = Build.Obj("FleeingBoss", null, 18, -1.5f, active: false);
        fleeing.transform.localScale = new Vector3(-1, 1, 1);
        fleeing.AddComponent<SpriteRenderer>();
        Animator fleeAnim = Clips(fleeing, "Idle", ("Idle", 1f, true), ("Walk", 1f, true));
        var flee = Build.Add<DummyFinalBossFlee>(fleeing, ("anim", fleeAnim));
        GameObject forest = Build.Obj("Forest", null, 13, 0.5f);
        forest.AddComponent<SpriteRenderer>();

        GameObject seda = At(Build.Obj("Seda", null, 10, 1.8f), -1);
        seda.AddComponent<SpriteRenderer>();
        Build.Box(seda, 0.8f, 1.2f);
        seda.AddComponent<AudioSource>();
        Animator sedaAnim = Clips(seda, "Idle", ("Idle", 1f, true), ("HeartFill", 1f, true));
        GameObject heart = Build.Obj("SedaHeart", seda.transform, 0, 0.9f);
        heart.AddComponent<SpriteRenderer>();
        var clip = Build.Add<_2dxFX_Clipping>(heart, ("_ClipUp", 0.055f));
        GameObject healingHeart = Build.Obj("HealingHeart", null, 0, 0, active: false);
        healingHeart.AddComponent<SpriteRenderer>();
        Build.Circle(healingHeart, 1);
        Build.Add<HealingTrigger>(healingHeart, ("isSedaHealingPower", true), ("healpoint", 50));
        var heartScript = healingHeart.AddComponent<HealingHeart>();
        Build.Add<Seda>(seda, ("heartClipScript", clip), ("healingHeartScript", heartScript), ("sedaPowerAnim", sedaAnim),
            ("healingSound", Build.Clip("SedaHealing")), ("speed", 0.003f));

        GameObject alta = At(Build.Obj("GodAlta", null, 20, 2.5f), -1);
        alta.AddComponent<SpriteRenderer>();
        Build.Box(alta, 1, 1.2f);
        Clips(alta, "Idle", ("Idle", 1f, true), ("Attack", 1f, false));
        GameObject altaAttack = Build.Obj("GodAltaMagicAttack", null, 17, -1.5f, active: false);
        altaAttack.tag = "Projectile";
        Build.Box(altaAttack, 10, 5);
        altaAttack.AddComponent<ParticleSystem>();
        altaAttack.AddComponent<ParticleProjectile>();
        Build.Add<Projectile>(altaAttack, ("attackStrength", 40), ("projectileType", proType.godpower));
        altaAttack.AddComponent<GodAltaMagicAttack>();
        Build.Add<GodAlta>(alta, ("godAltaMagicAttack", altaAttack));

        GameObject dialogs = Build.Obj("Dialogs", null, 16, 3);
        GameObject[] lines =
        {
            Dialog("Dialog1", dialogs.transform, "Demon: Your road ends here, old king!", 1),
            Dialog("Dialog2", dialogs.transform, "King: Guards, to the cart! We ride on.", 2),
            Dialog("Dialog3", dialogs.transform, "Demon: This is not over... I will return!", 3),
            Dialog("Dialog4", dialogs.transform, "King: Let him run. The kingdom is safe.", 4),
        };

        GameObject creditRoll = Build.Obj("CreditRoll", active: false);
        creditRoll.AddComponent<Canvas>();
        GameObject credits = UiPrefabs.Tmp("Credits", creditRoll.transform, "Thanks for playing!").gameObject;
        Build.Add<CreditRollTeleType>(credits, ("audioPlayers", new[] { music }));

        foreach (GameObject dock in docks) dock.SetActive(false);
        heroButton.SetActive(false);
        heroPowers.SetActive(false);

        GameObject director = Build.Obj("Director");
        director.AddComponent<AudioSource>();
        Build.Add<Director>(director, ("keyboardClip", Build.Clip("Keyboard")), ("cameraSpeed", 4f),
            ("kingHorseCart", cart.GetComponent<KingHorseCart>()), ("DummyFinalBossTF", dummy.transform), ("sedaPrincess", seda),
            ("forest", forest), ("dummyFleeBoss", flee), ("dummyGuards", guards),
            ("dockIcons", docks), ("hanumanDock", heroButton), ("hanumanPowerDock", heroPowers), ("dialogs", lines),
            ("creditRollCanvas", creditRoll));
    }
}
