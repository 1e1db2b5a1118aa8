// Jobs J12-J17 and J25 through the level scenes the host builds, reached from the main menu.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Every test starts from a fresh save through Play.ToLevel, drives the running scenes with typed
/// commands, then checks component state, printed show lines and Time.timeScale; the assembly turns
/// off parallel runs because all tests share the static Host, GameManager.instance and the global
/// time scale.
/// </summary>
public class PowerAndStoryJobTests
{
    /// <summary>
    /// Returns false when no object has that name, and also when the object or any parent is
    /// inactive, since activeInHierarchy is checked rather than activeSelf.
    /// </summary>
    static bool Active(string name) { GameObject go = Play.Find(name); return go != null && go.activeInHierarchy; }
    /// <summary>
    /// Unlike Active, a missing button or missing Filler child throws here, so a lost button fails
    /// the test instead of yielding a number.
    /// </summary>
    static float Fill(string button) { return Play.Find(button).transform.Find("Filler").GetComponent<Image>().fillAmount; }

    [Fact]
    public void J12_GodPowers_LockedIgnored_SelectMissDeselect_BuzzThenCast_CostAndCooldown()
    {
        Play.ToLevel(2);   // fireballs open, arrow rain and lightning locked
        SpriteRenderer drag = Play.Get<SpriteRenderer>("GodPowerManager");
        GodPowerBtn fireballs = Play.Get<GodPowerBtn>("FireballsButton");

        // The cooldowns run from the start: 45, 60 and 90 s; a cooling power cannot be chosen.
        Play.Run("wait 27", "press FireballsButton");
        // The clocks began during the 3 s wait inside ToLevel, so about 30 s have passed: 30/45 ≈
        // 0.67, 30/60 = 0.5 and 30/90 ≈ 0.33, each inside its range.
        Assert.InRange(Fill("FireballsButton"), 0.64f, 0.7f);
        Assert.InRange(Fill("ArrowRainButton"), 0.48f, 0.53f);
        Assert.InRange(Fill("LightningButton"), 0.32f, 0.35f);
        // Either the close marker or the drag sprite showing would mean the press at 27 s selected
        // a power still cooling down.
        Assert.False(Active("FireballsClose") || drag.enabled);

        // Two Monkey Towers leave too little power (< 0.3) when the fireballs are ready.
        Play.Run("click -1 -0.5", "click -2 0.5", "click -5 0", "click -6 1", "wait 16.5", "press FireballsButton");
        // Choosing shows the drag sprite; tapping again deselects; a miss shows the marker and keeps the choice.
        Assert.True(Active("FireballsClose") && drag.enabled);
        // The drag sprite takes the chosen power's sprite, so its name tells which power is
        // selected.
        Assert.Equal("Fireballs", drag.sprite.name);
        Play.Run("press FireballsButton");
        Assert.False(Active("FireballsClose") || drag.enabled);
        // J13 also uses the (0, -4.8) click as a miss, before the hero is placed on the ground.
        Play.Run("press FireballsButton", "click 0 -4.8");
        Assert.True(Active("Mark") && Active("FireballsClose"));

        Animator bar = Play.Get<Animator>("PowerBar");
        float power = GameManager.instance.CurrentPowerUp;
        Assert.True(power < 0.3f);
        Play.Run("click -1.5 -2.2");
        // Exactly one Buzz is required, so a click that set the trigger twice would also fail.
        Assert.Equal(1, bar.triggersSet.Count(t => t == "Buzz"));
        // A refused cast leaves the button ready, drops the selection and shows no active
        // Fireball.
        Assert.False(fireballs.IsDisable || Active("FireballsClose") || Active("Fireball"));
        // The bound lets power grow by at most 0.01 over the click while ruling out the 0.3 cost
        // being taken.
        Assert.InRange(GameManager.instance.CurrentPowerUp, power, power + 0.01f);

        // With enough power, tapping the ground casts the fireballs from their pool: -0.3, and the 45 s cooldown restarts.
        Play.Run("wait 5", "press FireballsButton");
        // Read just before the casting click, so the cost is measured from this value.
        power = GameManager.instance.CurrentPowerUp;
        Play.Run("click -1.5 -2.2", "wait 2");
        GameObject[] cast = StandIn.Objects().Where(g => g.name == "Fireball").ToArray();
        // The count includes inactive pool entries, which is why the next two asserts filter by
        // activeSelf.
        Assert.Equal(5, cast.Length);   // all from the pool
        Assert.Contains(cast, g => g.activeSelf);
        // Active fireballs land within about one unit of the tapped x of -1.5.
        Assert.All(cast.Where(g => g.activeSelf), g => Assert.InRange(g.transform.position.x, -2.51f, -0.49f));
        // The 0.3 cost, with up to 0.03 of power regained over the 2 s wait.
        Assert.InRange(GameManager.instance.CurrentPowerUp, power - 0.3f, power - 0.27f);
        Assert.True(fireballs.IsDisable && !drag.enabled && !Active("FireballsClose"));
        Assert.InRange(Fill("FireballsButton"), 0.035f, 0.055f);   // 2 s of 45

        // About 60.5 s have run since the cooldowns began (30 + 16.5 + 5 + 2 + 7), so only the
        // lock can block arrow rain here.
        Play.Run("wait 7", "press ArrowRainButton");   // cooled down after 60 s, but locked
        Assert.False(Active("ArrowRainClose") || drag.enabled);
    }

    [Fact]
    public void J13_Hero_PlacedOnGround_TakesEnemy_WalksFights_TakesHits_DiesAndRevivesAfter10s()
    {
        // Level 1 opens with the tutorial, which holds time at zero until its OK button (see J16),
        // so it is dismissed before anything else.
        Play.ToLevel(1);
        Play.Run("press TutorialOkButton", "press HeroButton", "click 0 -4.8");
        Assert.True(Active("Mark"));
        // The miss placed no hero.
        Assert.Null(Play.Find("Hanuman"));
        Play.Run("click -2 1.8", "wait 0.5");
        Monkey hero = Play.Get<Monkey>("Hanuman");
        // The hero appears exactly at the clicked point; comparing as Vector2 ignores z.
        Assert.Equal(new Vector2(-2, 1.8f), (Vector2)hero.transform.position);
        Assert.True(Active("SummonButton"));

        // Polls in 0.1 s steps for up to 30 s; the cap stops a hero that never fights from hanging
        // the test.
        for (int i = 0; i < 300 && hero.animState != AnimState.Attack; i++) Play.Run("wait 0.1");
        Assert.Equal(AnimState.Attack, hero.animState);
        // MainTarget holds an enemy name, matched against EnemyList; the null check skips
        // destroyed entries.
        Enemy target = GameManager.instance.EnemyList.First(e => e != null && e.name == hero.MainTarget);
        Assert.True(target.occupied);
        Assert.True(Vector2.Distance(hero.transform.position, new Vector2(-2, 1.8f)) > 0.3f);   // walked to it
        int enemyHealth = target.healthPoints;
        Play.Run("wait 2");
        // A target already destroyed after 2 s also counts as damage dealt.
        Assert.True(target == null || target.healthPoints < enemyHealth);
        // Below the full 100 the hero has after revival, so the enemy has hit back.
        Assert.True(hero.healthPoints < 100);

        // Up to 60 s for the hero to fall.
        for (int i = 0; i < 600 && hero.animState != AnimState.Die; i++) Play.Run("wait 0.1");
        Assert.Equal(0, hero.healthPoints);
        Assert.False(Active("SummonButton"));   // the powers shrink away while he is down
        // 9.5 s after death he is still down; the next second passes the 10 s revive point.
        Play.Run("wait 9.5");
        Assert.Equal(AnimState.Die, hero.animState);
        Play.Run("wait 1");
        Assert.NotEqual(AnimState.Die, hero.animState);
        Assert.True(Active("SummonButton"));
        Assert.Equal(100, hero.healthPoints);
    }

    [Fact]
    public void J14_HeroPowers_Minions_Healing_Berserk_TeleportWhileIdle_Cooldowns_LockedDisabled()
    {
        Play.ToLevel(2);
        Play.Run("press HeroButton", "click -2 1.8", "press TeleportButton");   // locked, pressed as it appears
        Assert.False(Active("TeleportClose"));
        Play.Run("wait 0.5");
        Monkey hero = Play.Get<Monkey>("Hanuman");
        hero.healthPoints = hero.maxHealthPoints - 10;   // as a hit leaves it
        // show prints visible labels as name: text lines, which is how the lock captions are read.
        string shown = Play.Run("press HealingButton", "press BerserkButton", "wait 0.5", "show");
        Assert.Contains("HealingLockText: locked", shown);
        Assert.Contains("BerserkLockText: locked", shown);
        Assert.Contains("TeleportLockText: locked", shown);
        // Locked healing restored nothing and locked berserk did not start.
        Assert.Equal(hero.maxHealthPoints - 10, hero.healthPoints);
        Assert.False(hero.IsBerserk);
        Play.Run("press SummonButton", "wait 1.5");
        // Only objects named Monkey100 to Monkey109 that carry a Monkey component count, so the
        // summon added exactly two.
        Assert.Equal(2, StandIn.Objects().Count(g => Regex.IsMatch(g.name, "^Monkey10[0-9]$") && g.GetComponent<Monkey>() != null));
        HanumanPowerBtn summon = Play.Get<HanumanPowerBtn>("SummonButton");
        Assert.True(summon.IsDisable);
        // The range fits 1.5 s spent of a 60 s cooldown, that is 58.5.
        Assert.InRange(summon.FillerTime, 58, 59);

        // Unlocked ones: after a retry the new buttons read the unlock flags again.
        GameData data = GameDelegate.instance.gameData;
        data.unlockHealing = data.unlockBerserk = data.unlockTeleport = true;
        // Retry reloads Level2, so the hero is placed again and looked up anew on the next line.
        Play.Run("press PauseButton", "press PauseRetryButton", "wait 3", "press HeroButton", "click -2 1.8", "wait 0.5");
        hero = Play.Get<Monkey>("Hanuman");
        hero.healthPoints = hero.maxHealthPoints - 10;   // as a hit leaves it
        Play.Run("press HealingButton", "wait 0.5");
        Assert.Equal(hero.maxHealthPoints, hero.healthPoints);   // 30 healed, stopping at the maximum
        // Same arithmetic as the summon: 0.5 s spent of a 90 s cooldown.
        Assert.InRange(Play.Get<HanumanPowerBtn>("HealingButton").FillerTime, 89, 90);

        for (int i = 0; i < 300 && hero.animState != AnimState.Attack; i++) Play.Run("wait 0.1");
        Play.Run("press TeleportButton");
        Assert.False(Active("TeleportClose"));   // fighting, not idle
        for (int i = 0; i < 300 && hero.animState != AnimState.Idle; i++) Play.Run("wait 0.1");
        Play.Run("press TeleportButton");
        Assert.True(Active("TeleportClose"));
        Play.Run("click 6 -0.5");
        // Teleport lands exactly on the clicked point.
        Assert.Equal(new Vector2(6, -0.5f), (Vector2)hero.transform.position);
        HanumanPowerBtn teleport = Play.Get<HanumanPowerBtn>("TeleportButton");
        Assert.True(teleport.IsDisable && !Active("TeleportClose"));
        Assert.InRange(teleport.FillerTime, 29, 30);

        Play.Run("press BerserkButton", "wait 9.5");
        Assert.True(hero.IsBerserk);
        // 110.5 fits a 120 s cooldown less the 9.5 s waited; berserk is still on here and off one
        // second later.
        Assert.InRange(Play.Get<HanumanPowerBtn>("BerserkButton").FillerTime, 110, 111);
        Play.Run("wait 1");
        Assert.False(hero.IsBerserk);
    }

    [Fact]
    public void J15_Pause_Speed_ExitToast_Background_Retry_Home_Quit()
    {
        Play.ToLevel(2);
        string shown = Play.Run("wait 2", "press PauseButton", "show");
        // Pausing stops time completely, and closing the panel restores 1.
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("PauseTitle: Paused", shown);
        Play.Run("press PauseCloseButton");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Active("PauseTitle"));
        Play.Run("press SpeedButton");
        // The speed button toggles between 1.7 and 1.
        Assert.Equal(1.7f, Time.timeScale);
        Play.Run("press SpeedButton");
        Assert.Equal(1, Time.timeScale);

        Assert.Contains("ExitTitle: Quit Game", Play.Run("key Escape", "wait 1.5", "show"));
        Assert.Equal(0, Time.timeScale);
        Play.Run("press ExitCancelButton");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Active("ExitTitle"));

        Play.Run("background");
        // The background command brings up the pause panel with time stopped.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Active("PauseTitle"));
        GameManager before = GameManager.instance;
        Play.Run("press PauseRetryButton", "wait 3");
        Assert.Equal("Level2", Play.Scene);
        // NotSame shows that retry built a new GameManager rather than resetting the old one.
        Assert.NotSame(before, GameManager.instance);
        // Retry restores normal speed even though it was pressed while paused.
        Assert.Equal(1, Time.timeScale);

        Play.Run("press PauseButton", "press PauseHomeButton", "wait 3");
        Assert.Equal("Main", Play.Scene);
        // The quit is only visible in the game's log, so Log captures Console output around both
        // commands.
        Assert.Contains("Application.Quit", Play.Log("key Escape", "press ExitConfirmButton"));
    }

    [Fact]
    public void J16_Tutorial_FreezesUntilOk_ThenSitesCanvasMusicAndPlay()
    {
        Play.ToLevel(1);
        string shown = Play.Run("wait 5", "show");
        // Five seconds in, time is still frozen, the canvas hidden and no enemy spawned.
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("TutorialText: Enemies walk", shown);
        Assert.False(Active("Canvas"));
        Assert.Empty(GameManager.instance.EnemyList);

        // Eight seconds of play after OK is enough for the first wave to enter EnemyList.
        shown = Play.Run("press TutorialOkButton", "wait 8", "show");
        Assert.Equal(1, Time.timeScale);
        Assert.DoesNotContain("TutorialText", shown);
        Assert.Contains("Health: 30", shown);
        Assert.Contains("Wave: WAVE: 1/2", shown);
        Assert.True(Active("BuildSites") && Active("AudioTrackController") && Active("Canvas"));
        Assert.NotEmpty(GameManager.instance.EnemyList);
    }

    [Fact]
    public void J17_FinalLevel_Story_Boss_Minions_Flee_Ending_Credits_Home()
    {
        Play.ToLevel(6);
        // Only a prefix of the first dialog line is matched.
        Assert.Contains("Dialog1Text: Demon: Your r", Play.Run("wait 4", "show"));
        Assert.Contains("Dialog2Text: King: Guards, to the cart! We ride on.", Play.Run("wait 6", "show"));
        Play.Run("wait 3");
        Assert.Equal(0, Camera.main.transform.position.x);
        Assert.True(Active("FireballsButton"));
        // Baseline for checking below that the cart has moved on.
        float cartX = Play.Find("KingHorseCart").transform.position.x;

        // Collects every command's output together with the game's Console lines, so the story
        // order can be checked at the end.
        string log = "";
        var minions = new HashSet<GameObject>();
        void Wait(float seconds)   // in half seconds, noting the boss's minions as they come
        {
            // Steps 0.5 s at a time: Wait(10) runs 20 steps and Wait(0.5f) runs one.
            for (float t = 0; t < seconds; t += 0.5f)
            {
                log += Play.Log("wait 0.5");
                // The set counts each MiniBoss object once however many steps it stays alive;
                // three are expected.
                minions.UnionWith(StandIn.Objects().Where(g => g.name == "MiniBoss"));
            }
        }
        log += Play.Log("click -2 -1.2", "click -3 -0.2", "click 5 1.5", "click 4 2.5");
        Wait(10);
        log += Play.Log("click 4 -4", "click 3 -3");
        Wait(10);
        Assert.True(Play.Find("KingHorseCart").transform.position.x > cartX);
        // No DummyBoss remains; a FinalBoss(Clone) instance is expected in its place.
        Assert.Null(Play.Find("DummyBoss"));
        Enemy boss = Play.Get<Enemy>("FinalBoss(Clone)");
        Assert.InRange(boss.transform.position.x, 12.8f, 22);
        Assert.True(boss.transform.localScale.x < 0 && boss.transform.Find("Effects/Dust").localScale.x < 0);   // facing left, its dust too
        Assert.True(Active("HeroButton"));

        log += Play.Log("press HeroButton", "click 12.5 -0.8");
        Wait(10);
        log += Play.Log("click 8 1.2", "wait 0.1", "click 7 2.2", "click 10 1.8",
            "click 20 2.5", "click 20 2.5", "click 20 2.5", "click 20 2.5", "click 20 2.5", "click 20 2.5");
        // Polls in half-second steps, up to 120 of them, until a show prints EndingTitle.
        for (int i = 0; i < 120 && !log.Contains("EndingTitle"); i++) { Wait(0.5f); log += Play.Log("show"); }
        Assert.Equal(3, minions.Count);
        // The camera has moved to x = 16 for the ending.
        Assert.Equal(16, Camera.main.transform.position.x);
        Assert.True(Active("FleeingBoss") && Play.Find("FleeingBoss").transform.position.x > 18);
        Play.Run("key Escape", "wait 1.1");   // the exit toast stops time, and the fleeing boss with it
        float fleeing = Play.Find("FleeingBoss").transform.position.x;
        Play.Run("wait 1");
        // Exact equality holds because no game time passes while the toast is up.
        Assert.Equal(fleeing, Play.Find("FleeingBoss").transform.position.x);
        Play.Run("press ExitCancelButton");
        string[] story = { "3/4 LIFE", "HALF LIFE", "QUARTER LIFE", "Final Boss Killed", "Dialog3Text", "Animate The Walk", "EndingTitle: The End", "Star3Label: *" };
        int at = 0;
        // Each search starts at the previous match, so the lines must appear in this order; the
        // message names the first one missing.
        foreach (string line in story) { at = log.IndexOf(line, at, StringComparison.Ordinal); Assert.True(at >= 0, line); }

        // The credits play inside Level6, and the scene returns to Main within eight more seconds.
        Assert.Contains("Credits: Thanks for playing!", Play.Run("press EndingNextButton", "wait 4", "show"));
        Assert.Equal("Level6", Play.Scene);
        Play.Run("wait 8");
        Assert.Equal("Main", Play.Scene);
    }

    [Fact]
    public void J25_PathwayQueries_HealthBar_SortingByY_Shouts_Bird_Labels()
    {
        Play.ToLevel(3);
        Assert.Equal(3, Regex.Matches(Play.Run("show"), "New Game Object: @").Count);
        Assert.NotNull(Play.Find("OrangeBird"));   // flies off from (-6, 3.5) to (-3, 6), about 4 s

        Pathway lane = Play.Get<Pathway>("Path1Lane1");
        // (-4.2, 2.6) is nearest Waypoint2, whose next waypoint going forward is Waypoint3.
        Waypoint second = lane.GetNearestWaypoint(new Vector3(-4.2f, 2.6f, 0));
        Assert.Equal("Waypoint2", second.name);
        Assert.Equal("Waypoint3", lane.GetNextWaypoint(second, false).name);
        Waypoint last = lane.GetNearestWaypoint(new Vector3(7, 0, 0));
        Assert.Null(lane.GetNextWaypoint(last, false));
        // From the last waypoint, false gives no next, while true leads back to Waypoint1.
        Assert.Equal("Waypoint1", lane.GetNextWaypoint(last, true).name);
        // The four segments from the first waypoint: 5.5 + 4.272 + 4.123 + 2.631 ≈ 16.526,
        // compared to three decimals.
        float length = 5.5f + Mathf.Sqrt(16 + 2.25f) + Mathf.Sqrt(16 + 1) + Mathf.Sqrt(2.6f * 2.6f + 0.16f);
        Assert.Equal(length, lane.GetPathDistance(lane.GetComponentsInChildren<Waypoint>()[0]), 3);

        Assert.Matches("Shout[1-4]: ", Play.Run("wait 5.7", "show"));   // the king shouts at 8 s
        // About 8.7 s after the level loaded (3 s in ToLevel plus 5.7), the bird is gone.
        Assert.Null(Play.Find("OrangeBird"));

        Enemy enemy = GameManager.instance.EnemyList.First();
        HealthBar bar = enemy.GetComponentInChildren<HealthBar>();
        SpriteRenderer barSprite = bar.GetComponent<SpriteRenderer>();
        for (int i = 0; i < 400 && enemy.healthPoints == 40; i++) Play.Run("wait 0.1");   // an orc of level 3: 40 hp
        // The bar's x scale equals the health fraction, for example 30 hp gives 0.75.
        Assert.Equal(enemy.healthPoints / 40f, bar.transform.localScale.x, 3);
        int order = -(int)(enemy.transform.position.y * 100);   // set on the last physics step
        // The ±3 allows for the enemy moving since that step.
        Assert.InRange(enemy.GetComponent<SortingGroup>().sortingOrder, order - 3, order + 3);
        Assert.NotEqual(Color.red, barSprite.color);
        // Stops at 13 hp or less, since 14 * 3 = 42 is still above 40 while 13 * 3 = 39 is not; by
        // then the bar must be red.
        for (int i = 0; i < 400 && enemy.healthPoints * 3 > 40; i++) Play.Run("wait 0.1");
        Assert.Equal(Color.red, barSprite.color);
    }
}
