// Jobs J6-J11: waves, the enemies' march, the king's tower, winning, building and the power bar,
// each played in a level reached from the main menu as a player reaches it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Plays levels as a player would, through Play and Host, and then checks what the game exposes:
/// GameManager labels and fields, tower and enemy state, object tags and the objects
/// StandIn.Objects() lists. Each test gets the level's GameManager from Play.ToLevel and drives
/// input with host command strings such as "press Name", "click x y" and "wait s". Loops step
/// Host.Frame or Host.Wait to watch state that changes mid-play, such as which enemies have
/// appeared or which arrows exist. Every loop is bounded by a frame or second count, so a game that
/// never reaches the awaited state fails on the assertions after it instead of hanging. Defend
/// places towers so that a level can be held or won.
/// </summary>
public class LevelJobTests
{
    /// <summary>Drag-and-drops an Essey Tower onto each site ("x y").</summary>
    private static void Defend(params string[] sites)
    {
        // Each site gets its own press-then-click pair, because J10 shows that a drag choice is
        // used up after one drop.
        foreach (string site in sites) Play.Run("press DragEsseyTower", "click " + site);
    }

    [Fact]
    public void J6_WavesSpawnOnTheirPathUnderTheCap_NextWaveAfterTheLastEnemy_ThenMinionsAndBoss()
    {
        GameManager gm = Play.ToLevel(2);
        gm.maxEnemiesOnScreen = 3;   // level 2's waves are 3 and 4 enemies: the cap binds in wave 2
        GameObject button1 = Play.Find("SpawnButton1"), button2 = Play.Find("SpawnButton2");
        Assert.True(button1.activeSelf);
        Assert.InRange(button1.transform.Find("Filler").GetComponent<Image>().fillAmount, 0.2f, 0.6f); // 7 s cooldown under way
        Assert.False(button2.activeSelf);
        Assert.Equal("WAVE: 1/2", gm.currentWaveLabel.text);
        // Towers go up before the loop so that enemies die and the waves move on; the wave-2 check
        // below needs wave 1's last enemy to be dead.
        Defend("-1 -0.5", "3 2.5", "3 -3");

        var spawned = new List<Enemy>();
        var seen = new List<string>();   // path, health and wave label of each enemy when it appears
        int maxAlive = 0;
        bool wave2AfterLastOfWave1 = false;
        // Stops on the first frame an enemy named Boss has been recorded, which is the last of the
        // ten expected entries, or after 6000 frames.
        for (int f = 0; f < 6000 && !spawned.Any(e => e.name == "Boss"); f++)
        {
            Host.Frame();
            // Enemies are matched by reference rather than by name, so each instance is recorded
            // once, on the first frame it is in EnemyList.
            foreach (Enemy e in gm.EnemyList.Where(e => !spawned.Any(s => ReferenceEquals(s, e))).ToList())
            {
                spawned.Add(e);
                // The path is told by the sign of the y position: above 0 counts as path1, and
                // anything else as path2.
                seen.Add((e.transform.position.y > 0 ? "path1 " : "path2 ") + e.healthPoints + " " + gm.currentWaveLabel.text);
            }
            // The peak is measured only over the first seven enemies, which are the two waves, so
            // the minions and the boss don't count toward it; with a cap of 3 the four-enemy wave
            // 2 must fill it to exactly 3.
            if (spawned.Count <= 7) maxAlive = Math.Max(maxAlive, gm.EnemyList.Count);
            // Runs only on the first frame the label reads WAVE: 2/2. At that moment exactly three
            // enemies, all of wave 1, have appeared, the third is dead, the second spawn button
            // shows and the first is hidden.
            if (!wave2AfterLastOfWave1 && gm.currentWaveLabel.text == "WAVE: 2/2")
            {
                wave2AfterLastOfWave1 = spawned.Count == 3 && spawned[2].IsDead && button2.activeSelf;
                Assert.True(wave2AfterLastOfWave1);
                Assert.False(button1.activeSelf);
            }
        }

        // The list is compared in order of appearance, so wave 1 must come before wave 2, and the
        // minions must come before the boss.
        Assert.Equal(new[]
        {
            "path1 35 WAVE: 1/2", "path1 35 WAVE: 1/2", "path1 35 WAVE: 1/2",                       // wave 1: orcs
            "path2 52 WAVE: 2/2", "path2 52 WAVE: 2/2", "path2 52 WAVE: 2/2", "path2 52 WAVE: 2/2", // wave 2: brutes
            "path2 17 WAVE: 2/2", "path2 17 WAVE: 2/2",                                             // the boss's minions
            "path1 180 WAVE: 2/2",                                                                  // the boss
        }, seen);
        Assert.Equal(3, maxAlive);
    }

    [Fact]
    public void J7_EnemiesWalkTheirWaypoints_StrikeTheKing_HisFallShowsTheLossDialog()
    {
        GameManager gm = Play.ToLevel(1);
        Play.Run("press TutorialOkButton");
        // Waypoint positions are taken in child order, which is treated as the walking order;
        // closest keeps, for each waypoint, the smallest distance the first enemy ever reached to
        // it.
        Vector3[] lane = Play.Find("Path1Lane1").GetComponentsInChildren<Waypoint>().Select(w => w.transform.position).ToArray();
        var closest = lane.Select(_ => float.MaxValue).ToArray();
        Enemy first = null;
        float spawnedAt = 0, atSecondWaypoint = 0;
        for (int f = 0; f < 1250; f++)   // 25 s: the first enemy walks the whole path
        {
            Host.Frame();
            // Only the first enemy to appear is followed; spawnedAt stores its Time.time so the
            // walk to the second waypoint can be timed from the spawn.
            if (first == null && gm.EnemyList.Count > 0) { first = gm.EnemyList[0]; spawnedAt = Time.time; }
            if (first == null) continue;
            Vector3 at = first.transform.position;
            for (int i = 0; i < lane.Length; i++) closest[i] = Math.Min(closest[i], Vector2.Distance(at, lane[i]));
            // Recorded once, on the first frame the enemy is within 0.01 of the second waypoint.
            if (atSecondWaypoint == 0 && closest[1] < 0.01f) atSecondWaypoint = Time.time;
        }
        // The first four waypoints must be passed within 0.03; the last one is checked below with
        // a looser 0.15, since the walk ends against the tower.
        Assert.All(closest.Take(4), d => Assert.True(d < 0.03f));
        Assert.Equal(5.5f, atSecondWaypoint - spawnedAt, 0.05f);   // 5.5 units at speed 1
        Assert.True(first.transform.localScale.x > 0);              // turned to face the way it walks
        Assert.True(closest[4] < 0.15f);                            // at the end, against the king's tower,
        Assert.Equal("KingTower", first.mainTarget);                // striking it

        var labels = new HashSet<string>();
        // After the walk, time moves one second at a time, up to 100 s, until defeat. labels keeps
        // every health text seen, so a value between 0 and 30 proves the king lost health before
        // reaching 0.
        for (int s = 0; s < 100 && gm.currentGameStatus != GameStatus.defeat; s++)
        {
            Host.Wait(1);
            labels.Add(gm.playerHealthLabel.text);
        }
        Assert.Contains(labels, l => int.Parse(l) > 0 && int.Parse(l) < 30);   // the king took hits
        Assert.Equal("0", gm.playerHealthLabel.text);
        Assert.Contains("LossTitle: Defeat", Play.Run("show"));
        Assert.StartsWith("LossTrack", Play.Get<AudioSource>("AudioTrackController").clip.name);
        // Time is checked only after the loss has been on screen a further 5.1 s, not at the
        // moment of defeat.
        Play.Run("wait 5.1");
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void J8_KingTowerShootsTheNearestEnemyInRangeOnItsCooldown_HitsLowerHealth_DeadEnemyCountedAndRemoved()
    {
        GameManager gm = Play.ToLevel(2);
        Tower king = gm.kingTowerScript;
        var arrows = new HashSet<GameObject>();
        var shots = new List<float>();
        var firstTargetHealth = new List<int>();
        Enemy firstTarget = null, target = null;
        // Runs until the kill label reads 2, or for 2500 frames.
        for (int f = 0; f < 2500 && gm.enemyKilledLabel.text != "2"; f++)
        {
            Host.Frame();
            // The HashSet keeps each arrow object once, so shots gets one timestamp per arrow,
            // taken on the frame it first appears.
            foreach (GameObject arrow in StandIn.Objects().Where(g => g.name == "KingArrow(Clone)").ToList())
                if (arrows.Add(arrow)) shots.Add(Time.time);
            // On every change of target, the new target must be the nearest living enemy and
            // within 3 units of the tower.
            if (king.targetEnemy != null && !ReferenceEquals(king.targetEnemy, target))
            {
                target = king.targetEnemy;
                firstTarget ??= target;
                Enemy nearest = gm.EnemyList.Where(e => !e.IsDead)
                    .OrderBy(e => Vector2.Distance(e.transform.position, king.transform.position)).First();
                Assert.Same(nearest, target);
                Assert.True(Vector2.Distance(target.transform.position, king.transform.position) <= 3f);
            }
            // Each distinct health of the first target is recorded while it lives. Dropping from
            // 35 to 5 in steps of 5 is six hits, and the seventh hit kills it.
            if (firstTarget != null && !firstTarget.IsDead && !firstTargetHealth.Contains(firstTarget.healthPoints))
                firstTargetHealth.Add(firstTarget.healthPoints);
        }

        Assert.Equal(new[] { 35, 30, 25, 20, 15, 10, 5 }, firstTargetHealth);   // arrows of 5
        Assert.True(shots.Count >= 7);
        // Gaps between consecutive arrows; the 0.98 floor allows for frame timing around the
        // one-second cooldown.
        Assert.True(shots.Zip(shots.Skip(1), (a, b) => b - a).Min() >= 0.98f);  // one shot a second
        Assert.Equal("2", gm.enemyKilledLabel.text);
        Assert.True(firstTarget.IsDead);
        // The dead enemy leaves EnemyList at once, but its object is destroyed later; Unity's
        // overloaded == makes a destroyed object compare equal to null.
        Assert.DoesNotContain(firstTarget, gm.EnemyList);
        Play.Run("wait 1.1");
        Assert.True(firstTarget == null);   // destroyed
    }

    [Fact]
    public void J9_KillingTheBossWins_StarsScoreDiamondsSaved_NextLevelOpens_NextLoadsIt()
    {
        GameManager gm = Play.ToLevel(1);
        Play.Run("press TutorialOkButton");
        GameData data = GameDelegate.instance.gameData;
        // The count before the level is kept so the gain can be checked as a difference.
        int diamonds = data.diamondEarned;
        // levels[2] starts false, so when it is true later this shows that the win opened level 2.
        Assert.False(data.levels[2]);
        Defend("-1 -0.5", "3 2.5", "-5 0");
        // Up to 120 one-second waits, until WinTitle exists.
        for (int s = 0; s < 120 && Play.Find("WinTitle") == null; s++) Host.Wait(1);

        string shown = Play.Run("show");
        Assert.Contains("WinTitle: Victory!", shown);
        Assert.Equal(300, gm.kingTowerScript.healthPoints);   // an untouched king: three stars
        Assert.Equal(3, gm.StarEarned);
        Assert.Contains("Star3Label: *", shown);
        // 300 x 3.1 gives 930, so the range from 800 to 929 allows from 1 to 130 seconds of play.
        Assert.InRange(gm.ScoreEarned, 800, 929);              // 300 x 3.1 less the seconds played
        Assert.Contains("ScoreLabel: " + gm.ScoreEarned + " pts", shown);
        Assert.Contains("DiamondLabel: 3", shown);
        Assert.Equal(diamonds + 3 + 4, data.diamondEarned);   // the stars, and the desktop bonus of 4
        Assert.Equal(3, data.starPerLevel[1]);
        Assert.Equal(gm.ScoreEarned, data.scorePerLevel[1]);
        Assert.True(data.levels[2]);

        // Play.Scene is read after 3 s, which gives the next level time to load.
        Play.Run("press WinNextButton", "wait 3");
        Assert.Equal("Level2", Play.Scene);
    }

    [Fact]
    public void J10_BuildPanel_LockedTowerInert_PowerBuildsOrBuzzes_SellAndCloseButtons_DragAndDrop()
    {
        GameManager gm = Play.ToLevel(2);
        Transform site = Play.Find("BuildSite2").transform;   // at (-1, -0.5)
        GameObject buildPanel = site.Find("BuildPanel").gameObject, sellPanel = site.Find("SellPanel").gameObject;
        // Play.Log returns what was logged along with the show output, so an exception from the
        // click would appear in this text.
        string shown = Play.Log("click -1 -0.5", "wait 0.1", "show");
        Assert.DoesNotContain("Exception", shown);   // no drag tower chosen
        Assert.True(buildPanel.activeSelf);
        Assert.Contains("BuildMonkeyTower: Monkey Tower", shown);
        Assert.Contains("BuildSageTowerLock: locked", shown);
        // Only the Sage Tower has a lock entry, which makes the Monkey Tower the one that can be
        // built.
        Assert.DoesNotContain("BuildMonkeyTowerLock", shown);

        // Power is read before the locked click; it must not fall, because the locked tower builds
        // nothing.
        float power = gm.CurrentPowerUp;
        Animator powerBar = Play.Get<Animator>("PowerBar");
        Play.Run("click -1 0.7");                              // the locked Sage Tower
        Assert.Null(Play.Find("SageTower(Clone)"));
        // No Buzz state here: the buzz marks too little power, not a locked tower.
        Assert.False(powerBar.GetCurrentAnimatorStateInfo(0).IsName("Buzz"));
        Assert.False(buildPanel.activeSelf);
        Assert.True(gm.CurrentPowerUp >= power);

        // The panel is reopened first, because the locked click closed it.
        Play.Run("click -1 -0.5", "click -2 0.5");             // the Monkey Tower
        GameObject tower = Play.Find("MonkeyTower(Clone)");
        Assert.Equal(site.position, tower.transform.position);
        Assert.Equal("BuiltSiteFull", site.tag);
        Assert.Equal(5.6f, site.Find("RangeRing").localScale.x, 0.001f);   // twice its attack radius
        // Power is now below 0.1, the cost J11 measures for a Monkey Tower, so the next build must
        // fail.
        Assert.True(gm.CurrentPowerUp < 0.1f);

        Play.Run("click 3 -3", "click 2 -2");                  // too little power for another
        Assert.True(powerBar.GetCurrentAnimatorStateInfo(0).IsName("Buzz"));
        Assert.Single(StandIn.Objects(), g => g.name == "MonkeyTower(Clone)");
        // BuiltSite marks an empty site and BuiltSiteFull an occupied one.
        Assert.Equal("BuiltSite", Play.Find("BuildSite4").tag);

        // Clicking an occupied site opens its sell panel instead of the build panel.
        Play.Run("click -1 -0.5");
        Assert.True(sellPanel.activeSelf);
        Play.Run("click -1 -1.5");                             // the sell panel's Close
        Assert.False(sellPanel.activeSelf);
        Play.Run("click -1 -0.5", "click -1 0.5");             // Sell
        // Unity's overloaded == is true once the sold tower is destroyed.
        Assert.True(tower == null);
        Assert.Equal("BuiltSite", site.tag);
        // The range ring returns to scale 1 when the site is emptied.
        Assert.Equal(1f, site.Find("RangeRing").localScale.x);

        Play.Run("click -1 -0.5");
        Assert.True(buildPanel.activeSelf);
        Play.Run("click -1 -1.5");                             // the build panel's Close
        Assert.False(buildPanel.activeSelf);

        // Drag-and-drop builds at the clicked site without opening a panel.
        Play.Run("press DragMonkeyTower", "click 3 2.5");
        Assert.Equal(Play.Find("BuildSite3").transform.position, Play.Find("MonkeyTower(Clone)").transform.position);
        Assert.Equal("BuiltSiteFull", Play.Find("BuildSite3").tag);
        Play.Run("click -5 0");                                // that choice is used up
        Assert.Single(StandIn.Objects(), g => g.name == "MonkeyTower(Clone)");
        Assert.Equal("BuiltSite", Play.Find("BuildSite1").tag);
    }

    [Fact]
    public void J11_PowerBarFillsAtTheLevelRateUpToOne_TowersSpendIt_SaleAddsHalfTheRefund()
    {
        GameManager gm = Play.ToLevel(5);
        Image bar = Play.Get<Image>("PowerBar");
        float power = gm.CurrentPowerUp;
        Play.Run("wait 10");
        Assert.Equal(power + 10 * 0.011f, gm.CurrentPowerUp, 0.001f);   // 0.006 + 0.001 x level 5 a second
        // The bar's fill amount is the power value itself.
        Assert.Equal(gm.CurrentPowerUp, bar.fillAmount);

        power = gm.CurrentPowerUp;
        Play.Run("click -1 -0.5", "click -2 0.5");             // build a Monkey Tower: 0.1
        Assert.Equal(power - 0.1f, gm.CurrentPowerUp, 0.002f);
        power = gm.CurrentPowerUp;
        Play.Run("click -1 -0.5", "click -1 0.5");             // sell it: a refund of 0.05, half of it added
        Assert.Equal(power + 0.025f, gm.CurrentPowerUp, 0.002f);

        // With four towers holding the level, after 85 s the game must still be running, and power
        // must have stopped at exactly 1.
        Defend("-1 -0.5", "3 2.5", "3 -3", "-5 0");
        Play.Run("wait 85");
        Assert.Equal(GameStatus.resume, gm.currentGameStatus);
        Assert.Equal(1f, gm.CurrentPowerUp);
        Assert.Equal(1f, bar.fillAmount);
    }
}
