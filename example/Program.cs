// The host's part: Unity's scenes are not written, so Scenes builds each scene's objects with the
// fields a scene would set and joins each button to its handler; Main runs the game's frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene by name as objects in Host's list, joining components through their fields;
/// Main and the tests find these objects again by the names given here, so renaming one breaks
/// those lookups.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Holds the TMP_Text objects made by Text for the current scene, in creation order; Build
    /// clears it first, so Main never prints texts of a scene that is gone.
    /// </summary>
    public static readonly List<TMP_Text> texts = new List<TMP_Text>();

    /// <summary>
    /// Host calls this through buildScene after it has dropped every old object; a name with no
    /// case builds nothing, so that scene comes up empty.
    /// </summary>
    public static void Build(string scene)
    {
        texts.Clear();
        switch (scene)
        {
            case "Loading":
                // Field lists alternate name and value: the loader gets sceneToLoad "MainMenu"
                // and, as progressBar, the Slider that the inner Add builds first.
                Add<loadScene>("loader", "sceneToLoad", "MainMenu", "progressBar", Add<Slider>("progress"));
                break;
            case "MainMenu":
                var menu = Add<playGame>("menu");
                Button("Play", menu.Play);
                Button("Quit", menu.Quit);
                break;
            case "SampleScene":
                SampleScene();
                break;
            case "deathScreen":
            case "winGame":
                // deathScreen and winGame share this layout; the canvas starts at alpha 0, and the
                // tests expect it near 0.5 after one second and at 1 after two.
                Add<canvasFade>("fade", "canvasGroup", Add<CanvasGroup>("canvas", "alpha", 0f));
                Add<backToMain>("back");
                break;
        }
    }

    /// <summary>
    /// Click comes first because every shop control below takes it as "coin". The starting 25 coins
    /// minus 20 and 5 leave 0, which the tests read as "0". Texts are registered, and printed, in
    /// this order: score, boostPrice, cubePrice, legyPrice, lives, frostPrice, nukePrice,
    /// radarPrice.
    /// </summary>
    private static void SampleScene()
    {
        // cubeGen and legyGen each place their first object in Awake for 20 and 5 coins.
        var click = Add<Click>("Click", "score", 25f, "timer", 10f, "coinNeeded", 50f, "scoreText", Text("score"), "buttonText", Text("boostPrice"));
        // The button is set after Add because its handler is a method of the Click that Add
        // returns; the shop objects below do the same through realButton.
        Set(click, "button", Button("Boost", click.Boost));

        // The "cube" field is pointed at the object's own GameObject on the next line, since that
        // object exists only once Add returns.
        var cube = Add<genScript>("cube", "coin", click, "otherSc", click, "scorePlus", 1f, "scaleChange", new Vector3(0.5f, 0.5f, 0.5f));
        Set(cube, "cube", cube.gameObject);
        cube.gameObject.AddComponent<AudioSource>();
        cube.gameObject.AddComponent<Renderer>();
        // 4 is the resting scale; the tests expect 4.5 (4 plus scaleChange 0.5) on the first frame
        // and 4 again after the pulse.
        cube.transform.localScale = new Vector3(4, 4, 4);
        // Child order matters: particles become child 0 and cubeUpgrade child 1, the indices the
        // tests use through GetChild.
        Child<ParticleSystem>("particles", cube.transform);
        Child<cubeUpgrade>("cubeUpgrade", cube.transform, "coin", click, "coinNeeded", 10f);
        // Six cube slots at x 0, 10, …, 50 with z 0; the tests expect bought cubes under the
        // "cubes" parent.
        var cubes = Add<cubeGen>("cubeGen", "coin", click, "coinButton", Text("cubePrice"), "allPlace", Slots("cubeSlot", 6, 0),
            "targetParent", cube.gameObject, "parentClass", new GameObject("cubes").transform);
        cubes.realButton = Button("buyCube", cubes.genNewObject);

        var target = new GameObject("szunyogTarget");
        target.transform.position = new Vector3(-130, -84, 0);
        var bullet = Add<Rigidbody>("bullet");
        bullet.gameObject.AddComponent<bulletDel>();
        bullet.gameObject.AddComponent<Collider>();
        var panel = new GameObject("legyPanel");
        // Under legyPanel the defender is child 0 and legyUpgrade child 1; inside the defender the
        // Animator is child 0 and the particles child 1, as the tests index them.
        var legy = Child<legyScript>("legy", panel.transform, "bullet", bullet, "target", panel, "szunyogTarget", target, "RotationSpeed", 50f);
        legy.gameObject.AddComponent<AudioSource>();
        Child<Animator>("sprite", legy.transform);
        Child<ParticleSystem>("particles", legy.transform);
        Child<legyUpgrade>("legyUpgrade", panel.transform, "coin", click, "coinNeeded", 10f,
            "sprites", Enumerable.Range(0, 9).Select(i => new RuntimeAnimatorController()).ToArray());
        // Four defender slots at x 0, 10, 20, 30 with z 20, apart from the cube slots at z 0.
        var legys = Add<legyGen>("legyGen", "coin", click, "coinButton", Text("legyPrice"), "allPlace", Slots("legySlot", 4, 20), "targetParent", panel);
        legys.realButton = Button("buyLegy", legys.genNewObject);

        var lives = Add<hpScript>("hp", "hpText", Text("lives"));
        var enemies = new GameObject("enemies").transform;
        var spawners = new List<enemySpawn>();
        // Each tuple is name, hp and waitTime for one enemy kind; spawners[0] to [3] follow this
        // order, which the handler and the frost, nuke and radar lines below rely on.
        foreach (var (name, hp, waitTime) in new[] { ("base_szunyog_0", 1f, 3f), ("tricky_szunyog_0", 2f, 5f), ("tankito_0", 5f, 8f), ("bossquito", 20f, 10f) })
        {
            var enemy = Add<enemyUpdate>(name, "target", target.transform, "hp", hp, "RotationSpeed", 5f, "mainHP", lives, "boss", name == "bossquito");
            enemy.gameObject.AddComponent<Collider>();
            var spawner = Add<enemySpawn>(name + "Spawner", "objectToSpawn", enemy.gameObject, "waitTime", waitTime, "parent", enemies);
            spawner.transform.position = new Vector3(0, -84, 300);
            // Frost, nuke and radar act on the base spawner, whose speed every enemy moves at.
            enemy.main = spawners.FirstOrDefault() ?? spawner;
            // Adding after the assignment matters: on the first pass the list is empty, so the
            // base enemy's main is its own spawner, and each later enemy gets that same base
            // spawner from FirstOrDefault.
            spawners.Add(spawner);
        }
        Add<enemySpawnHandler>("enemySpawnHandler", "baseEn", spawners[0], "baseSp", spawners[0].gameObject, "trickyEn", spawners[1],
            "trickySp", spawners[1].gameObject, "tankEn", spawners[2], "tankSp", spawners[2].gameObject, "bossEn", spawners[3], "bossSp", spawners[3].gameObject);
        // tagAdder also serves as radar's area; the tests pass these three colliders as the other
        // party of trigger messages, and only bulletDeleter carries a tag.
        var tagAdder = Add<Collider>("tagAdder");
        Add<Collider>("deleter");
        Add<Collider>("bulletDeleter").gameObject.tag = "bulletDeleter";

        // Prices are frost 30, nuke 100 and radar 40 coins, each with timeNeeded 5.
        var freeze = Add<frost>("frost", "szunyogSpawner", spawners[0], "coin", click, "coinNeeded", 30f, "timeNeeded", 5f, "coinButton", Text("frostPrice"));
        freeze.realButton = Button("Frost", freeze.Frost);
        var nuke = Add<nukeScript>("nuke", "szunyogSpawner", spawners[0], "coin", click, "coinNeeded", 100f, "timeNeeded", 5f, "coinButton", Text("nukePrice"));
        nuke.realButton = Button("Nuke", nuke.Nuke);
        var radar = Add<radarScript>("radar", "szunyogSpawner", spawners[0], "coin", click, "coinNeeded", 40f, "timeNeeded", 5f, "coinButton", Text("radarPrice"),
            "area", tagAdder.gameObject);
        radar.realButton = Button("Radar", radar.Radar);
        Add<camShake>("camera");
    }

    // A new object holding T, with its fields set by name as a scene serializes them.
    private static T Add<T>(string name, params object[] fields) where T : Component, new() =>
        Set(new GameObject(name).AddComponent<T>(), fields);

    /// <summary>
    /// fields must hold name, value pairs: an odd count throws IndexOutOfRangeException on the last
    /// name, and a name the type lacks makes GetField return null, so SetValue throws
    /// NullReferenceException.
    /// </summary>
    private static T Set<T>(T component, params object[] fields) where T : Component
    {
        for (int i = 0; i < fields.Length; i += 2)
            component.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
        return component;
    }

    /// <summary>
    /// Fields are set before parenting; the parent setter appends, so child indices follow the
    /// order of Child calls.
    /// </summary>
    private static T Child<T>(string name, Transform parent, params object[] fields) where T : Component, new()
    {
        var component = Add<T>(name, fields);
        component.transform.parent = parent;
        return component;
    }

    private static TMP_Text Text(string name)
    {
        var text = Add<TMP_Text>(name);
        texts.Add(text);
        return text;
    }

    /// <summary>
    /// onClick is an Action field, so Set stores the handler like any other value.
    /// </summary>
    private static Button Button(string name, Action handler) => Add<Button>(name, "onClick", handler);

    /// <summary>
    /// All slots share one name; slot i sits at x = i × 10, so count 6 gives x 0 to 50.
    /// </summary>
    private static GameObject[] Slots(string name, int count, float z) => Enumerable.Range(0, count).Select(i =>
    {
        var slot = new GameObject(name);
        slot.transform.position = new Vector3(i * 10, 0, z);
        return slot;
    }).ToArray();
}

public static class Program
{
    // Runs the game for the simulated seconds given (30 without), clicking Play on the menu, and
    // prints the scene and its texts each simulated second and at each change of scene.
    public static void Main(string[] args)
    {
        // Parsed with the invariant culture, so "12.5" means twelve and a half seconds on any
        // locale.
        var seconds = args.Length > 0 ? double.Parse(args[0], CultureInfo.InvariantCulture) : 30;
        // buildScene must be set before Start, whose first Frame builds the Loading scene.
        Host.buildScene = Scenes.Build;
        Host.Start("Loading");
        string shown = null;
        // Host.Frame is the loop's step, so the body first sees the state after Start's frame; the
        // loop ends once simulated time reaches seconds or Host.quit is set.
        for (double next = 0; Host.time < seconds && !Host.quit; Host.Frame())
        {
            // Play is pressed on each menu frame; the next frame's scene switch then loads the
            // game.
            if (Host.scene == "MainMenu") GameObject.Find("Play").GetComponent<Button>().Press();
            // A line prints only when time reaches next or the scene differs from the one last
            // printed; at 0.02 s next becomes 1, so the frames before the first whole second are
            // skipped.
            if (Host.time < next && Host.scene == shown) continue;
            next = Math.Floor(Host.time) + 1;
            shown = Host.scene;
            // Hidden and revealed enemies carry different tags, so both are counted; only active
            // objects are found.
            var enemies = GameObject.FindGameObjectsWithTag("szunyog").Length + GameObject.FindGameObjectsWithTag("szunyogUntag").Length;
            Console.WriteLine(Host.time.ToString("0.00", CultureInfo.InvariantCulture) + "s " + Host.scene + ": "
                + string.Join(", ", Scenes.texts.Select(t => t.name + " " + t.text).Append("enemies " + enemies)));
        }
    }
}
