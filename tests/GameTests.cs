/*
 * Checks the example game end to end against the engine in stubs. Each test builds a scene through
 * Load, drives it with Host.Frame and Host.Run, plays the user with button presses, key frames and
 * mouse-over frames, and plays physics by sending trigger messages. Objects are found by the names
 * Scenes gives them and by tag, and child indices follow the order Scenes adds children. Host.time
 * is never reset, so tests measure durations from their own start, while Load's scene switch
 * replaces the objects, coroutines and pending destroys and Start clears quit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The tests share the engine's static state, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads the example's scenes and acts as a user, or the physics a scene would have, does.
public class GameTests
{
    /// <summary>
    /// Start queues the scene and runs one frame, so afterwards the scene is built and its scripts
    /// have had Awake, Start and one Update.
    /// </summary>
    private static void Load(string scene)
    {
        Host.buildScene = Scenes.Build;
        Host.Start(scene);
    }

    /// <summary>
    /// Needs an active object of that name; otherwise GameObject.Find gives null and the
    /// GetComponent call throws.
    /// </summary>
    private static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
    private static Click Coins => Find<Click>("Click");
    private static string Text(string name) => Find<TMP_Text>(name).text;
    /// <summary>
    /// Only active objects, in creation order, so a newly bought clone comes last.
    /// </summary>
    private static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);

    // Sets the coins and lets one frame show them to the buttons and controls.
    private static void Give(float coins)
    {
        Coins.score = coins;
        Host.Frame();
    }

    [Fact]
    public void LoadingScreenShowsProgressThenOpensTheMenu()
    {
        // The progress slider already reads 1 after Load's frame, and one more frame puts the menu
        // up.
        Load("Loading");
        Assert.Equal(1, Find<Slider>("progress").value);
        Host.Frame();
        Assert.Equal("MainMenu", Host.scene);
    }

    [Fact]
    public void MenuPlayLoadsTheGameAndQuitEndsTheRun()
    {
        // Play only queues the load, so the scene changes on the following Frame; Quit sets
        // Host.quit at once, with no frame needed.
        Load("MainMenu");
        Find<Button>("Play").Press();
        Host.Frame();
        Assert.Equal("SampleScene", Host.scene);
        Load("MainMenu");
        Find<Button>("Quit").Press();
        Assert.True(Host.quit);
    }

    [Fact]
    public void CubesPayScorePlusTimesTheMultiplierAndPulse()
    {
        Load("SampleScene");
        var cube = Tagged("cube").Single();
        // 25 starting coins minus 20 for the first cube and 5 for the first defender leave "0".
        Assert.Equal("0", Text("score"));
        Host.Frame();
        Assert.Equal(1, Coins.score);
        // The first frame pays scorePlus 1 and pulses the cube to 4 + 0.5.
        Assert.Equal(4.5f, cube.transform.localScale.x);
        var audio = cube.GetComponent<AudioSource>();
        Assert.True(audio.isPlaying);
        Assert.InRange(audio.pitch, 0.75f, 1);
        Host.Run(0.12f);
        Assert.Equal(4, cube.transform.localScale.x);
        Assert.Equal("1", Text("score"));
        Coins.scoreMulti = 2;
        cube.GetComponent<genScript>().scorePlus = 3;
        Host.Run(2);
        // 7 is the first coin plus one payout of scorePlus 3 times scoreMulti 2 within these two
        // seconds.
        Assert.Equal(7, Coins.score);
    }

    [Fact]
    public void BuyingACubePlacesItUnderItsParentAndDoublesThePrice()
    {
        Load("SampleScene");
        // Give's frame lets the buy button see the coins; after buying, the shown price doubles
        // from 40 to "80c".
        Give(40);
        var coins = Coins.score;
        Find<Button>("buyCube").Press();
        Host.Frame();
        Assert.Equal(coins - 40, Coins.score);
        Assert.Equal("80c", Text("cubePrice"));
        Assert.Equal(2, Tagged("cube").Length);
        Assert.All(Tagged("cube"), c => Assert.Same(GameObject.Find("cubes").transform, c.transform.parent));
    }

    [Fact]
    public void BuyingUntilNoSlotIsLeftUsesEachSlotOnceAndShowsMaxLevel()
    {
        Load("SampleScene");
        // The slot counts 6 and 4 match the Slots calls in Scenes; each purchase gets its own
        // frame.
        foreach (var (button, price, tag, slots) in new[] { ("buyCube", "cubePrice", "cube", 6), ("buyLegy", "legyPrice", "legy", 4) })
        {
            Give(1e6f);
            for (int i = 0; i < slots; i++)
            {
                Find<Button>(button).Press();
                Host.Frame();
            }
            var bought = Tagged(tag);
            Assert.Equal(slots, bought.Length);
            // Distinct (x, z) pairs show that no slot was filled twice.
            Assert.Equal(slots, bought.Select(b => (b.transform.position.x, b.transform.position.z)).Distinct().Count());
            Assert.Equal("max level", Text(price));
            Assert.False(Find<Button>(button).interactable);
        }
    }

    [Fact]
    public void UpgradingACubeDoublesItsPayAndTintsOnlyIt()
    {
        Load("SampleScene");
        var cube = Tagged("cube").Single();
        // Child 1 of the placed cube is its cubeUpgrade control; a frame with "mouse 0" down and
        // this object under the mouse stands for a click on it.
        var control = cube.transform.GetChild(1).gameObject;
        Give(10);
        var coins = Coins.score;
        Host.Frame("mouse 0", control);
        Assert.Equal(2, cube.GetComponent<genScript>().scorePlus);
        Assert.Equal(coins - 10, Coins.score);
        Assert.Equal(20, control.GetComponent<cubeUpgrade>().coinNeeded);
        // The placed cube's Renderer got its own Material when copied, so the tint shows r 1.15 on
        // it while the "cube" object keeps r 1.
        Assert.Equal(1.15f, cube.GetComponent<Renderer>().material.color.r, 1e-4);
        Assert.Equal(1, Find<Renderer>("cube").material.color.r);
    }

    [Fact]
    public void UpgradeControlsHideWhileUnaffordableAndAtLevelTen()
    {
        Load("SampleScene");
        // Both controls start at scale 0 while unaffordable and show once Give(1e6f) runs; nine
        // clicks take each from level 1 to 10, after which both hide again.
        var controls = new[] { Tagged("cube").Single().transform.GetChild(1), Tagged("legy").Single().transform.parent.GetChild(1) };
        Assert.All(controls, c => Assert.Equal(0, c.localScale.x));
        Give(1e6f);
        Assert.All(controls, c => Assert.NotEqual(0, c.localScale.x));
        foreach (var control in controls)
            for (int level = 1; level < 10; level++) Host.Frame("mouse 0", control.gameObject);
        Assert.Equal(10, controls[0].GetComponent<cubeUpgrade>().upgLvl);
        Assert.Equal(10, controls[1].GetComponent<legyUpgrade>().upgLvl);
        Assert.All(controls, c => Assert.Equal(0, c.localScale.x));
    }

    [Fact]
    public void WhatCannotBeAffordedIsOffAndChangesNothing()
    {
        Load("SampleScene");
        var coins = Coins.score;
        // With no coins each button is non-interactable, and Press calls onClick only while
        // interactable, so coins and counts stay as they were.
        foreach (var name in new[] { "buyCube", "buyLegy", "Boost", "Frost", "Nuke", "Radar" })
        {
            Assert.False(Find<Button>(name).interactable);
            Find<Button>(name).Press();
        }
        Assert.Equal(coins, Coins.score);
        Assert.Single(Tagged("cube"));
        Assert.Single(Tagged("legy"));
    }

    [Fact]
    public void BoostDoublesThePayForItsTimeWithParticlesAndCannotStack()
    {
        Load("SampleScene");
        var boost = Find<Button>("Boost");
        var particles = Tagged("cube").Single().transform.GetChild(0).GetComponent<ParticleSystem>();
        Give(200);
        boost.Press();
        Host.Frame();
        Assert.Equal(2, Coins.scoreMulti);
        Assert.True(particles.isPlaying);
        Assert.False(boost.interactable);
        // A second press while the boost runs leaves the multiplier at 2; Click's timer of 10 is
        // why 10.1 s later it is back to 1.
        boost.Press();
        Assert.Equal(2, Coins.scoreMulti);
        Host.Run(10.1f);
        Assert.Equal(1, Coins.scoreMulti);
        Assert.False(particles.isPlaying);
        Assert.True(boost.interactable);
    }

    [Fact]
    public void BuyingADefenderTagsItAndPlaysItsParticles()
    {
        Load("SampleScene");
        Give(10);
        var coins = Coins.score;
        Find<Button>("buyLegy").Press();
        Host.Frame();
        Assert.Equal(2, Tagged("legy").Length);
        // Index 1 is the bought defender, since a clone joins the end of the object list.
        Assert.True(Tagged("legy")[1].transform.GetChild(1).GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(coins - 10, Coins.score);
        Assert.Equal("20c", Text("legyPrice"));
    }

    [Fact]
    public void DefenderFiresAfterTwoSecondsAtTheTaggedEnemyNearestItsTarget()
    {
        Load("SampleScene");
        Find<enemySpawn>("tricky_szunyog_0Spawner").canSpawn = true;
        Find<enemySpawn>("tankito_0Spawner").canSpawn = true;
        Host.Frame();
        var enemies = Tagged("szunyogUntag");
        // The three enemies stand in line on x -130, y -84 at z 200, 125 and 50; only the first
        // two are tagged, so although the third is nearest the target at z 0, the shot must go to
        // enemies[1].
        for (int i = 0; i < 3; i++) enemies[i].transform.position = new Vector3(-130, -84, 200 - 75 * i);
        enemies[0].SendMessage("OnTriggerStay", Find<Collider>("tagAdder"));
        enemies[1].SendMessage("OnTriggerStay", Find<Collider>("tagAdder"));
        // No bullet by 1.9 s, one by 2.2 s.
        Host.Run(1.9f);
        Assert.Null(GameObject.Find("bullet(Clone)"));
        Host.Run(0.3f);
        var legy = Tagged("legy").Single();
        var bullet = GameObject.Find("bullet(Clone)");
        // Expected velocity is the unit direction from defender to enemies[1] times 30, checked on
        // x and z to within 0.1.
        var aim = (enemies[1].transform.position - legy.transform.position).normalized * 30;
        Assert.Equal(aim.x, bullet.GetComponent<Rigidbody>().velocity.x, 0.1);
        Assert.Equal(aim.z, bullet.GetComponent<Rigidbody>().velocity.z, 0.1);
        Assert.True(legy.GetComponent<AudioSource>().isPlaying);
        // Destroy only queues the bullet; the next frame removes it.
        bullet.SendMessage("OnTriggerExit", Find<Collider>("bulletDeleter"));
        Host.Frame();
        Assert.Null(GameObject.Find("bullet(Clone)"));
    }

    [Fact]
    public void UpgradingADefenderSpeedsItsFireAndChangesItsAnimation()
    {
        Load("SampleScene");
        var legy = Tagged("legy").Single();
        var upgrade = legy.transform.parent.GetChild(1).GetComponent<legyUpgrade>();
        Give(10);
        var coins = Coins.score;
        Host.Frame("mouse 0", upgrade.gameObject);
        Assert.Equal(1.64f, legy.GetComponent<legyScript>().fireSpeed, 1e-4);
        Assert.Equal(0.09f, legy.GetComponent<legyScript>().waitSecond, 1e-4);
        Assert.Same(upgrade.sprites[0], legy.transform.GetChild(0).GetComponent<Animator>().runtimeAnimatorController);
        Assert.Equal(coins - 10, Coins.score);
        Assert.Equal(20, upgrade.coinNeeded);
    }

    [Fact]
    public void SpawnersStartInStagesAndGoAfterTheBoss()
    {
        Load("SampleScene");
        // With spawnMode off, the test expects tricky spawns among the objects tagged "szunyog",
        // apart from the hidden base ones.
        Find<enemySpawn>("tricky_szunyog_0Spawner").spawnMode = false;
        string[] Spawned(string tag) => Tagged(tag).Select(e => e.name).Distinct().ToArray();
        Assert.Equal(new[] { "base_szunyog_0(Clone)" }, Spawned("szunyogUntag"));
        // The first base enemy stands within x -160 to -105, around the target's -130.
        Assert.InRange(Tagged("szunyogUntag")[0].transform.position.x, -160, -105);
        // Cumulative checks: tricky enemies by 25.1 s; tanks absent then but present by 62.6 s;
        // the boss absent by 62.6 s but present by 112.6 s; one second later the base spawner is
        // gone and ten more seconds add no hidden enemy.
        Host.Run(25.1f);
        Assert.Equal(new[] { "tricky_szunyog_0(Clone)" }, Spawned("szunyog"));
        Assert.DoesNotContain("tankito_0(Clone)", Spawned("szunyogUntag"));
        Host.Run(37.5f);
        Assert.Contains("tankito_0(Clone)", Spawned("szunyogUntag"));
        Assert.DoesNotContain("bossquito(Clone)", Spawned("szunyogUntag"));
        Host.Run(50);
        Assert.Contains("bossquito(Clone)", Spawned("szunyogUntag"));
        Host.Run(1);
        Assert.Null(GameObject.Find("base_szunyog_0Spawner"));
        var count = Tagged("szunyogUntag").Length;
        Host.Run(10);
        Assert.Equal(count, Tagged("szunyogUntag").Length);
    }

    [Fact]
    public void EnemiesMoveGetTaggedDieToBulletsCostLivesAndTheBossWins()
    {
        Load("SampleScene");
        var enemy = Tagged("szunyogUntag").Single();
        var target = GameObject.Find("szunyogTarget").transform.position;
        var distance = Vector3.Distance(enemy.transform.position, target);
        Host.Run(1);
        // One second brings the enemy 2 units closer, the base speed 2 that the frost test reads.
        Assert.Equal(distance - 2, Vector3.Distance(enemy.transform.position, target), 0.01);
        enemy.SendMessage("OnTriggerStay", Find<Collider>("tagAdder"));
        Assert.Equal("szunyog", enemy.tag);
        // 2.2 s gives the defender time to fire, so a bullet exists to hit the enemy.
        Host.Run(2.2f);
        enemy.SendMessage("OnTriggerEnter", GameObject.Find("bullet(Clone)").GetComponent<Collider>());
        Host.Frame();
        Assert.Null(GameObject.Find("bullet(Clone)"));
        Assert.Empty(Tagged("szunyog"));
        Tagged("szunyogUntag").Single().SendMessage("OnTriggerEnter", Find<Collider>("deleter"));
        Host.Frame();
        // Reaching the deleter takes lives from 3 to 2.
        Assert.Equal(2, Find<hpScript>("hp").selfHP);
        Assert.Empty(Tagged("szunyogUntag"));
        Find<enemySpawn>("bossquitoSpawner").canSpawn = true;
        Host.Frame();
        GameObject.Find("bossquito(Clone)").GetComponent<enemyUpdate>().hp = 0;
        Host.Frame();
        // A load asked for during a frame takes effect in the next frame's scene switch, hence two
        // frames before winGame.
        Host.Frame();
        Assert.Equal("winGame", Host.scene);
    }

    [Fact]
    public void LivesShowAndEnemiesArrivingTogetherPastZeroEndTheGame()
    {
        Load("SampleScene");
        var lives = Find<hpScript>("hp");
        Assert.Equal("3", Text("lives"));
        lives.selfHP = 1;
        Find<enemySpawn>("tricky_szunyog_0Spawner").canSpawn = true;
        Host.Frame();
        foreach (var enemy in Tagged("szunyogUntag")) enemy.SendMessage("OnTriggerEnter", Find<Collider>("deleter"));
        // Two enemies arriving at 1 life take it to -1, past zero.
        Assert.Equal(-1, lives.selfHP);
        Host.Frame();
        Host.Frame();
        Assert.Equal("deathScreen", Host.scene);
    }

    [Fact]
    public void FrostHoldsEnemiesForItsTimeThenTheyMoveAtTheOldSpeed()
    {
        Load("SampleScene");
        var frost = Find<Button>("Frost");
        var enemy = Tagged("szunyogUntag").Single().transform;
        Give(100);
        var coins = Coins.score;
        frost.Press();
        // Frost charges its 30 coins at once, with no frame needed.
        Assert.Equal(coins - 30, Coins.score);
        var frozenAt = enemy.position;
        Host.Run(4.9f);
        // Exact equality: the enemy did not move in 4.9 s; by 5.1 s, past timeNeeded 5, speed is
        // back to 2 and it moves again.
        Assert.Equal(frozenAt, enemy.position);
        Assert.False(frost.interactable);
        Host.Run(0.2f);
        Assert.Equal(2, Find<enemySpawn>("base_szunyog_0Spawner").speed);
        Assert.NotEqual(frozenAt, enemy.position);
        Assert.True(frost.interactable);
    }

    [Fact]
    public void NukeRemovesEveryEnemyAndPausesSpawningForItsTime()
    {
        Load("SampleScene");
        // 3.1 s lets a second base enemy spawn (waitTime 3), so the nuke clears more than one, one
        // of them tagged.
        Host.Run(3.1f);
        Tagged("szunyogUntag")[0].SendMessage("OnTriggerStay", Find<Collider>("tagAdder"));
        Give(100);
        Find<Button>("Nuke").Press();
        // Give set exactly 100 and the nuke costs 100, leaving 0.
        Assert.Equal(0, Coins.score);
        Host.Frame();
        Assert.Empty(Tagged("szunyog"));
        Assert.Empty(Tagged("szunyogUntag"));
        Host.Run(4.8f);
        // Spawning stays paused through 4.8 s after the frame, and one enemy appears by 5.1 s.
        Assert.Empty(Tagged("szunyogUntag"));
        Host.Run(0.3f);
        Assert.Single(Tagged("szunyogUntag"));
    }

    [Fact]
    public void RadarRevealsHiddenEnemiesAndNewSpawnsForItsTime()
    {
        Load("SampleScene");
        var area = GameObject.Find("tagAdder");
        var spawner = Find<enemySpawn>("base_szunyog_0Spawner");
        Give(40);
        var coins = Coins.score;
        Find<Button>("Radar").Press();
        Assert.Equal(coins - 40, Coins.score);
        Assert.Single(Tagged("szunyog"));
        Assert.False(area.activeInHierarchy);
        Host.Run(3.1f);
        // A base enemy spawned 3.1 s later also comes out tagged while the radar runs.
        Assert.Equal(2, Tagged("szunyog").Length);
        Host.Run(2);
        Assert.Empty(Tagged("szunyog"));
        Assert.Equal(2, Tagged("szunyogUntag").Length);
        // After 5.1 s in all, both enemies are untagged again, the area is active and spawnMode is
        // back on.
        Assert.True(area.activeInHierarchy);
        Assert.True(spawner.spawnMode);
    }

    [Fact]
    public void EndScreensFadeInAndSpaceReturnsToTheMenu()
    {
        foreach (var scene in new[] { "deathScreen", "winGame" })
        {
            Load(scene);
            var canvas = Find<CanvasGroup>("canvas");
            Host.Run(1);
            // Alpha is near 0.5 after 1 s and 1 after 2.1 s; the space frame asks for the menu and
            // one more frame switches to it.
            Assert.InRange(canvas.alpha, 0.4f, 0.6f);
            Host.Run(1.1f);
            Assert.Equal(1, canvas.alpha);
            Host.Frame("space");
            Host.Frame();
            Assert.Equal("MainMenu", Host.scene);
        }
    }

    [Fact]
    public void CameraShakeAlternatesAndDecays()
    {
        Load("SampleScene");
        var camera = Find<camShake>("camera");
        camera.shake = true;
        var offsets = new List<double>();
        for (int i = 0; i < 4; i++)
        {
            var y = camera.transform.position.y;
            Host.Frame();
            offsets.Add(Math.Round(camera.transform.position.y - y, 4));
        }
        // Offsets alternate in sign and shrink by 0.8 each second frame (0.64 = 0.8 × 0.8);
        // rounding to four places absorbs float error.
        Assert.Equal(new[] { 0.8, -0.8, 0.64, -0.64 }, offsets);
    }
}
