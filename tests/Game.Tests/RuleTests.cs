// Rules the jobs rest on, each group through the scenes the host builds: boundaries and branches
// beside the job tests' main lines.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Each fact loads a level or the main scene through Play and checks one group of rules at its
/// edges. Timings are read from Time.timeSinceLevelLoad, so the waits and At targets run in order,
/// and a changed wait shifts every check after it.
/// </summary>
public class RuleTests
{
    /// <summary>Runs frames until that many seconds since the level loaded.</summary>
    static void At(float t) { Play.Run("wait " + (t - Time.timeSinceLevelLoad).ToString(CultureInfo.InvariantCulture)); }

    /// <summary>
    /// Deals damage through the same call a weapon hit uses; the facts below pass 10000 where an
    /// enemy must fall at once.
    /// </summary>
    static void Hit(Enemy e, int points) { e.EnemyBeingHitByWeapon(points); }

    [Fact]
    public void CalculateBonus_StarsAtTheThirds_ScoreDropsNegativeTime_DiamondsOnlyForBetterStarsUpToTheCap()
    {
        GameManager gm = Play.ToLevel(2);
        GameData d = GameDelegate.instance.gameData;
        Tower king = gm.kingTowerScript;
        // Puts the first clearance on the star boundary, so it earns one star rather than two.
        king.healthPoints = 100; // exactly a third of 300
        // Keeps the time of the last blow, which is the clearance time the score formula
        // subtracts.
        float t = 0;
        // First clearance through the boss's death: every enemy is struck down as it comes.
        for (int i = 0; i < 60 && !d.scorePerLevel.ContainsKey(2); i++)
        {
            // Allows up to 60 one-second steps, stopping once level 2 has a stored score, which
            // marks it cleared.
            Play.Run("wait 1");
            foreach (Enemy e in gm.EnemyList.Where(e => Build.Get(e, "anim") != null).ToList()) // started ones
            { t = Time.timeSinceLevelLoad; Hit(e, 10000); }
        }
        Assert.Equal(1, gm.StarEarned);
        Assert.Equal(1, gm.DiamondEarned);
        // The score is health times (stars + 0.1) minus elapsed seconds; with 100 hp and one star,
        // a clearance at 45 s gives 110 - 45 = 65.
        int firstScore = Mathf.RoundToInt(100 * 1.1f - t);
        Assert.Equal(firstScore, gm.ScoreEarned);
        Assert.Equal(firstScore, d.scorePerLevel[2]);
        Assert.Equal(1, d.starPerLevel[2]);
        Assert.Equal(1, d.diamondPerLevel[2]);
        // Clearing level 2 opens level 3.
        Assert.True(d.levels[3]);

        // The private bonus step is reached by reflection so results can be replayed on the same
        // scene; it reads the king tower's health at the moment of the call.
        MethodInfo bonus = typeof(GameManager).GetMethod("CalculateBonus", BindingFlags.Instance | BindingFlags.NonPublic);
        // Sets the king's health, reruns the bonus and recomputes the expected score. The time is
        // read just before the call so both use the same level time.
        int Replay(int health, int stars, int diamonds)
        {
            king.healthPoints = health;
            float now = Time.timeSinceLevelLoad;
            bonus.Invoke(gm, null);
            Assert.Equal(stars, gm.StarEarned);
            Assert.Equal(diamonds, gm.DiamondEarned);
            float raw = health * (stars + 0.1f) - now;
            // A negative raw score falls back to the unpenalised product; for 1 hp, 1.1 - now is
            // negative, so the score is round(1.1) = 1.
            int score = Mathf.RoundToInt(raw < 0 ? health * (stars + 0.1f) : raw);
            Assert.Equal(score, gm.ScoreEarned);
            return score;
        }

        // 1 hp: one star, the time penalty is dropped, equal stars earn nothing, the best score stays.
        Assert.Equal(1, Replay(1, 1, 0));
        // Score 1 is below the stored first score, so the stored best is unchanged.
        Assert.Equal(firstScore, d.scorePerLevel[2]);
        // Full health: three stars, but only 2 more diamonds (cap 3, one already earned).
        int best = Replay(300, 3, 2);
        Assert.Equal(best, d.scorePerLevel[2]);
        Assert.Equal(3, d.diamondPerLevel[2]);
        Assert.Equal(3, d.starPerLevel[2]);
        // One below full: two stars, not better than three.
        Replay(299, 2, 0);
        Assert.Equal(3, d.starPerLevel[2]);
        Assert.Equal(best, d.scorePerLevel[2]);
        // After an earlier 0-star clearance, one above a third earns its two stars in full.
        d.starPerLevel[2] = 0;
        d.diamondPerLevel[2] = 0;
        Replay(101, 2, 2);
        Assert.Equal(2, d.diamondPerLevel[2]);
        // Zero health earns no stars, and 0 * 0.1 minus time is negative, so the fallback score is
        // 0.
        Assert.Equal(0, Replay(0, 0, 0));
    }

    [Fact]
    public void Waves_OnlyTheWavesLastEnemyAdvancesIt_PathsRotateAndWrap()
    {
        GameManager gm = Play.ToLevel(3); // waves 3, 3, 4 over two paths
        // By 10.5 s the first wave of three is out.
        At(10.5f);
        Assert.Equal(3, gm.EnemyList.Count);
        Assert.All(gm.EnemyList, e => Assert.True(e.transform.position.y > 2)); // path 1
        Enemy first = gm.EnemyList[0], middle = gm.EnemyList[1], last = gm.EnemyList[2];
        // Killing the first enemy of the wave leaves the label at 1/3.
        Hit(first, 10000);
        Assert.Equal("WAVE: 1/3", gm.currentWaveLabel.text);
        // Killing the wave's last enemy advances the label although the middle one is alive.
        Hit(last, 10000); // the middle one still walks
        Assert.False(middle.IsDead);
        Assert.Equal("WAVE: 2/3", gm.currentWaveLabel.text);
        // The next wave comes down the second path, below y = -2.
        Play.Run("wait 7.5");
        Assert.True(gm.EnemyList.Last().transform.position.y < -2); // path 2
        // After two more seconds the newest enemy is struck, which moves the label to 3/3.
        Play.Run("wait 2");
        Hit(gm.EnemyList.Last(), 10000);
        Assert.Equal("WAVE: 3/3", gm.currentWaveLabel.text);
        Play.Run("wait 7.5");
        // With two paths, the third wave wraps back to the first.
        Assert.True(gm.EnemyList.Last().transform.position.y > 2); // back to path 1
    }

    [Fact]
    public void Enemies_LethalHitAtExactHealthKills_FinalBossMinionsOncePerThreshold_NoneOnTheThreshold()
    {
        GameManager gm = Play.ToLevel(6);
        // The boss is spawned directly rather than by waiting for the level's waves.
        gm.spawnFinalBoss();
        Play.Run("wait 0.1");
        Enemy boss = gm.EnemyList.Single();
        Assert.Equal(300, boss.healthPoints);
        int Minions() { return gm.EnemyList.Count(e => e.name == "MiniBoss"); }
        // Each tuple is (damage, boss health after, minion count after). Landing exactly on 225,
        // 150 or 75 spawns nothing; the first hit below a threshold spawns one minion, and further
        // hits below it spawn none. For example, 75 damage gives 225 and 0 minions, then 1 damage
        // gives 224 and 1 minion, then 223 still has 1.
        foreach (var (hit, health, minions) in new[] { (75, 225, 0), (1, 224, 1), (1, 223, 1), (73, 150, 1), (1, 149, 2),
                                                       (1, 148, 2), (73, 75, 2), (1, 74, 3), (1, 73, 3) })
        {
            Hit(boss, hit);
            Assert.Equal(health, boss.healthPoints);
            Assert.Equal(minions, Minions());
        }

        // Gives the spawned minions a frame to appear before one is taken.
        Play.Run("wait 0.1");
        Enemy minion = gm.EnemyList.First(e => e.name == "MiniBoss");
        int hp = minion.healthPoints;
        Hit(minion, 1);
        Assert.Equal(hp - 1, minion.healthPoints);
        Assert.False(minion.IsDead);
        // Damage equal to the remaining health kills: the minion is retagged EnemyDead and its
        // health ends at 0, not below.
        Hit(minion, hp - 1);
        Assert.True(minion.IsDead);
        Assert.Equal("EnemyDead", minion.tag);
        Assert.Equal(0, minion.healthPoints);

        var routes = new HashSet<float>();
        var kinds = new HashSet<float>();
        // Thirty spawns give room for each route and each kind to appear. Routes are told apart by
        // starting height and kinds by speed, so two kinds with equal speed would count as one.
        for (int i = 0; i < 30; i++)
        {
            gm.spawnFinalBossMinion();
            routes.Add(gm.EnemyList.Last().transform.position.y);
            kinds.Add(gm.EnemyList.Last().speed);
        }
        Assert.Equal(2, routes.Count);   // both minion routes
        Assert.Equal(3, kinds.Count);    // minion, orc and brute
    }

    [Fact]
    public void Towers_TargetTheNearestInRange_NoneOutOfRange_DropTheTargetLeavingRange()
    {
        GameManager gm = Play.ToLevel(2);
        Play.Run("click -1 -0.5", "click -2 0.5"); // a Monkey Tower, radius 2.8
        AnimatedTower tower = UnityEngine.Object.FindObjectOfType<AnimatedTower>();
        Tower king = gm.kingTowerScript; // radius 3
        Enemy TowerTarget() { return (Enemy)Build.Get(tower, "targetEnemy"); }
        // At 10.5 s three enemies are on the map, and none is within either radius.
        At(10.5f);
        Assert.Equal(3, gm.EnemyList.Count);
        Assert.Null(TowerTarget());
        Assert.Null(king.targetEnemy);

        Play.Run("press PauseButton"); // enemies stand still, targeting goes on
        Enemy second = gm.EnemyList[1]; // its neighbours stand 1 away on either side
        // Puts both towers at one point dy above the second enemy, then waits a frame-length so
        // targeting reruns.
        void MoveTowers(float dy)
        {
            Vector3 p = second.transform.position + new Vector3(0, dy, 0);
            tower.transform.position = p;
            king.transform.position = p;
            Play.Run("wait 0.1");
        }
        // At 0.5 away, the second enemy is nearer than its neighbours, so both towers pick it.
        MoveTowers(0.5f);
        Assert.Same(second, TowerTarget());
        Assert.Same(second, king.targetEnemy);
        // At 3.5 away, the second enemy is past both radii (2.8 and 3). Both towers drop it rather
        // than keep the old target.
        MoveTowers(3.5f);
        Assert.Null(TowerTarget());
        Assert.Null(king.targetEnemy);
    }

    [Fact]
    public void BuildGround_TapTogglesPressed_OtherSiteResetsIt_OccupiedTogglesSellPanel_HideAllKeepsOccupied()
    {
        GameManager gm = Play.ToLevel(2);
        // By the click points used below, site a is at (-5, 0) and site b at (-1, -0.5).
        BuildGround a = Play.Get<BuildGround>("BuildSite1"), b = Play.Get<BuildGround>("BuildSite2");
        Play.Run("click -5 0");
        Assert.Equal(BuiltSiteStates.pressed, a.BuiltSiteState);
        Assert.True(a.buildPanel.activeSelf);
        // A second tap on a pressed site returns it to normal, hides its build panel and leaves no
        // active panels.
        Play.Run("click -5 0");
        Assert.Equal(BuiltSiteStates.normal, a.BuiltSiteState);
        Assert.False(a.buildPanel.activeSelf);
        Assert.Empty(gm.activePanels);

        // Pressing b while a is pressed resets a.
        Play.Run("click -5 0", "click -1 -0.5");
        Assert.Equal(BuiltSiteStates.normal, a.BuiltSiteState);
        Assert.False(a.buildPanel.activeSelf);
        Assert.Equal(BuiltSiteStates.pressed, b.BuiltSiteState);
        gm.HideAllPanels();
        Assert.Equal(BuiltSiteStates.normal, b.BuiltSiteState);
        Assert.False(b.buildPanel.activeSelf);

        // Tapping b then the build-panel point at (-2, 0.5) puts a tower on it, leaving b
        // occupied.
        Play.Run("click -1 -0.5", "click -2 0.5");
        Assert.Equal(BuiltSiteStates.occupied, b.BuiltSiteState);
        // On an occupied site a tap opens the sell panel instead of the build panel, and the next
        // tap closes it.
        Play.Run("click -1 -0.5");
        Assert.True(b.sellPanel.activeSelf);
        Assert.False(b.buildPanel.activeSelf);
        Play.Run("click -1 -0.5");
        Assert.False(b.sellPanel.activeSelf);
        // The sell panel is reopened so HideAllPanels can be seen closing it without clearing the
        // occupied state.
        Play.Run("click -1 -0.5");
        gm.HideAllPanels();
        Assert.False(b.sellPanel.activeSelf);
        Assert.Equal(BuiltSiteStates.occupied, b.BuiltSiteState);
    }

    [Fact]
    public void PowerBar_AddsHalfCappedAt1_SubtractsUnclamped_FireballsCastAtEqualPower_OthersOnlyAbove()
    {
        GameManager gm = Play.ToLevel(2, d => d.unlockDockPower2 = d.unlockDockPower3 = true);
        // A large health keeps the king tower standing until the 92 s mark.
        gm.kingTowerScript.healthPoints = 100000;
        // Adding counts half: 3 adds 1.5, which is capped at 1. Subtracting 1.5 then takes the bar
        // to -0.5 with no lower clamp.
        gm.AddUpPowerUp(3);
        Assert.Equal(1f, gm.CurrentPowerUp);
        gm.SubstractPowerUp(1.5f);
        Assert.Equal(-0.5f, gm.CurrentPowerUp);

        At(92); // every cooldown has run out
        gm.freezeTheGame(); // the bar stops filling
        // Zeroes the bar by subtracting its own value, then adds twice p because adding counts
        // half.
        void SetPower(float p) { gm.SubstractPowerUp(gm.CurrentPowerUp); gm.AddUpPowerUp(2 * p); Assert.Equal(p, gm.CurrentPowerUp); }
        foreach (var (name, price, atEqual) in new[] { ("Fireballs", 0.3f, true), ("ArrowRain", 0.4f, false), ("Lightning", 0.5f, false) })
        {
            GodPowerBtn button = Play.Get<GodPowerBtn>(name + "Button");
            SetPower(price);
            // Presses the power button, then taps a map point to cast.
            Play.Run("press " + name + "Button", "click -6 -1");
            Assert.Equal(atEqual, button.IsDisable);
            // A cast spends the bar to 0 and disables the button; a refused cast leaves the price
            // in place.
            Assert.Equal(atEqual ? 0f : price, gm.CurrentPowerUp);
            if (atEqual) continue;
            // Adds 0.0001, half of 0.0002, so the bar sits just above the price. After the cast,
            // 0.0001 remains, compared to 5 decimals because of float rounding.
            gm.AddUpPowerUp(0.0002f);
            Play.Run("press " + name + "Button", "click -6 -1");
            Assert.True(button.IsDisable);
            Assert.Equal(0.0001f, gm.CurrentPowerUp, 5);
        }
    }

    [Fact]
    public void Cooldowns_GodPowersByType_HeroPowersIgnoreTapsUntilDone()
    {
        GameManager gm = Play.ToLevel(2, d => d.unlockDockPower2 = d.unlockDockPower3 = d.unlockTeleport = true);
        gm.kingTowerScript.healthPoints = 100000;
        Play.Run("press HeroButton", "click -7 -0.5", "wait 1.5"); // away from both paths: the hero stays idle
        HanumanPowerBtn summon = Play.Get<HanumanPowerBtn>("SummonButton"), teleport = Play.Get<HanumanPowerBtn>("TeleportButton");
        GodPowerBtn arrows = Play.Get<GodPowerBtn>("ArrowRainButton"), lightning = Play.Get<GodPowerBtn>("LightningButton");
        // The Unfill child is shown while a button is cooling down.
        GameObject Unfill(Component button) { return button.transform.Find("Unfill").gameObject; }
        // Summoned minions are counted by the Monkey1 name prefix.
        int Minions() { return StandIn.Objects().Count(g => g.name.StartsWith("Monkey1")); }

        // The summon cooldown ends between 59 and 62 s after this time.
        float summonStart = Time.timeSinceLevelLoad;
        Play.Run("press SummonButton", "wait 1.5");
        Assert.True(summon.IsDisable);
        Assert.Equal(2, Minions());
        Play.Run("wait 4", "press SummonButton", "wait 1.5"); // ignored: no minions, no restart
        Assert.Equal(2, Minions());

        float teleportStart = Time.timeSinceLevelLoad;
        // The teleport cooldown ends between 29 and 31 s after the press.
        Play.Run("press TeleportButton", "click -7 0");
        Assert.True(teleport.IsDisable);
        At(teleportStart + 29);
        Assert.True(teleport.IsDisable);
        At(teleportStart + 31);
        Assert.False(teleport.IsDisable);
        Assert.False(Unfill(teleport).activeSelf); // the idle hero can teleport

        // Arrow rain has never been pressed, yet it stays disabled until between 58 and 62 s of
        // level time, and lightning until between 88 and 92 s. A press while cooling opens no
        // ArrowRainClose control.
        At(58);
        Assert.True(arrows.IsDisable);
        Assert.True(Unfill(arrows).activeSelf);
        Play.Run("press ArrowRainButton");
        Assert.False(Play.Find("ArrowRainClose").activeSelf);
        At(62);
        Assert.False(arrows.IsDisable);
        Assert.False(Unfill(arrows).activeSelf);
        Assert.True(lightning.IsDisable);
        At(summonStart + 59);
        Assert.True(summon.IsDisable);
        At(summonStart + 62);
        Assert.False(summon.IsDisable);
        Assert.False(Unfill(summon).activeSelf);
        At(88);
        Assert.True(lightning.IsDisable);
        At(92);
        Assert.False(lightning.IsDisable);
    }

    [Fact]
    public void ObjectPool_GrowsWhenEmpty_ReturnsAfterTheDelay_ReusesReturnedObjects()
    {
        Play.ToLevel(2); // fireballs unlocked, arrow rain locked
        ObjectPoolScript fire = Play.Get<ObjectPoolScript>("FireballPool"), arrows = Play.Get<ObjectPoolScript>("ArrowRainPool");
        // The fireball pool starts with five inactive objects; the locked arrow-rain pool starts
        // empty.
        Assert.Equal(5, fire.pooledObjects.Count);
        Assert.All(fire.pooledObjects, o => Assert.False(o.activeSelf));
        Assert.Empty(arrows.pooledObjects);

        // Six takes from five objects make the pool grow by one. All six are distinct and active,
        // and the list is left empty.
        GameObject[] taken = Enumerable.Range(0, 6).Select(_ => fire.GetPooledObject()).ToArray();
        Assert.Equal(6, taken.Distinct().Count());
        Assert.All(taken, o => Assert.True(o.activeSelf));
        Assert.Empty(fire.pooledObjects);
        // An empty pool still hands out an object.
        Assert.NotNull(arrows.GetPooledObject());

        // Returning with a 1 s delay keeps the object active at 0.5 s. By 1.1 s it is inactive,
        // and the next take reuses that same object.
        fire.ReturnToPool(taken[5], 1f);
        Play.Run("wait 0.5");
        Assert.True(taken[5].activeSelf);
        Assert.Empty(fire.pooledObjects);
        Play.Run("wait 0.6");
        Assert.False(taken[5].activeSelf);
        Assert.Same(taken[5], fire.GetPooledObject());
        Assert.True(taken[5].activeSelf);
    }

    [Fact]
    public void Store_ExactBalanceBuys()
    {
        Play.Start();
        Play.ToMain();
        GameData d = GameDelegate.instance.gameData;
        // Ten diamonds equal the unlock price exactly.
        d.diamondEarned = 10;
        Play.Run("press StoreButton", "wait 4", "press ArrowRainsButton", "press UnlockButton"); // costs 10
        Assert.True(d.unlockDockPower2);
        // The purchase spends the balance down to exactly 0.
        Assert.Equal(0, d.diamondEarned);
        Assert.Contains("ArrowRainsUnlocked:", Play.Run("show"));
    }

    [Fact]
    public void AdCap_KeptTheSameDay_LastAdUnderTheCapPays_AtTheCapBothNetworksRefuse()
    {
        // Play.Start returns the save directory so a second start reloads the same data.
        string dir = Play.Start(null, "--platform", "Android");
        Play.ToMain();
        GameDelegate.instance.gameData.dailyAdCap = 2; // max 3
        GameDelegate.instance.SaveGameData();
        // A restart on the same day keeps the saved ad count of 2.
        Play.Start(dir, "--platform", "Android");
        Play.Run("wait 1");
        GameData d = GameDelegate.instance.gameData;
        Assert.Equal(2, d.dailyAdCap);

        // Opens an unlock item and watches a reward ad, returning the shown screen text.
        string Watch() { return Play.Run("press TeleportButton", "press UnlockButton", "press RewardWatchButton", "wait 0.5", "show"); }
        Play.Run("press StoreButton", "wait 4");
        // The last ad under the cap pays one diamond and raises the count to the cap of 3.
        Watch();
        Assert.Equal(1, d.diamondEarned);
        Assert.Equal(3, d.dailyAdCap);
        Assert.Contains("ToastTitle: Maximum Daily Ads Reached", Watch());
        Assert.Equal(1, d.diamondEarned);
        Play.Run("press ToastDoneButton");
        // Switching the primary network to Unity still refuses at the cap, and the count stays at
        // 3.
        GameDelegate.instance.primaryAdsNetwork = AdsNetwork.Unity;
        Assert.Contains("ToastTitle: Maximum Daily Ads Reached", Watch());
        Assert.Equal(1, d.diamondEarned);
        Assert.Equal(3, d.dailyAdCap);
    }

    [Fact]
    public void Pathway_NearestFromFarOff_DistanceCountsTheRestOfThePath()
    {
        Play.ToLevel(2);
        Pathway path = Play.Get<Pathway>("Path1Lane1");
        Waypoint[] w = Enumerable.Range(0, 5).Select(i => path.transform.GetChild(i).GetComponent<Waypoint>()).ToArray();
        // From far off, the nearest waypoint is the path's first.
        Assert.Same(w[0], path.GetNearestWaypoint(new Vector3(-30, 0, 0)));

        float Leg(int i) { return Vector2.Distance(w[i].transform.position, w[i + 1].transform.position); }
        // From w[2] the distance is the sum of the remaining legs, w[2]→w[3] and w[3]→w[4]. It is
        // compared to 4 decimals.
        Assert.Equal(Leg(2) + Leg(3), path.GetPathDistance(w[2]), 4);
        // The last waypoint and a waypoint from another path both give 0.
        Assert.Equal(0f, path.GetPathDistance(w[4]));
        Waypoint foreign = Play.Get<Pathway>("Path2Lane1").transform.GetChild(0).GetComponent<Waypoint>();
        Assert.Equal(0f, path.GetPathDistance(foreign));
    }

    [Fact]
    public void GenerateRandomNumber_NeverRepeatsThePreviousPick_SpanOfOneGivesMinAndCountsAsThePick()
    {
        GameManager gm = Play.ToLevel(2);
        // The manager keeps its last pick, so each value is checked against the one before it.
        int previous = -1;
        for (int i = 0; i < 300; i++)
        {
            // The upper bound is exclusive: (0, 3) yields 0 to 2.
            int n = gm.GenerateRandomNumber(0, 3);
            Assert.InRange(n, 0, 2);
            Assert.NotEqual(previous, n);
            previous = n;
        }
        for (int i = 0; i < 50; i++)
        {
            // A span of one returns its minimum, 2. That pick counts as the previous one, so the
            // next (0, 3) draw cannot be 2.
            Assert.Equal(2, gm.GenerateRandomNumber(2, 3));
            Assert.NotEqual(2, gm.GenerateRandomNumber(0, 3));
        }
    }
}
