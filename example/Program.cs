// The host's part, as Unity plays it: builds the scenes the scripts load by name, as the scenes
// would hold them, runs 0.02 s frames through the stand-in in stubs/, and feeds the game keyboard
// and mouse input read from standard input, one command a line.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// One frame in seconds, the same as Time.fixedDeltaTime's 0.02, so "wait 1" runs 1 / 0.02 = 50
    /// frames.
    /// </summary>
    public const float Frame = 0.02f;
    /// <summary>
    /// Register enters this under "Damage", so LayerMask.NameToLayer("Damage") gives 8, the layer
    /// the player and every enemy prefab are put on.
    /// </summary>
    public const int DamageLayer = 8;
    /// <summary>
    /// Set again by each scene build, so the "button" command always calls handlers on the Buttons
    /// of the scene loaded last.
    /// </summary>
    public static Buttons buttons;
    public static GameObject player, gameOver, fireZone;
    public static GameObject[] enemyPrefabs;
    public static Slider hpBar;
    public static TMP_Text prompt, score;
    public static ParticleSystem snow;

    /// <summary>The build settings and the project's own layer.</summary>
    public static void Register()
    {
        LayerMask.layers["Damage"] = DamageLayer;
        SceneManager.scenes["Start Screen"] = Menu;
        // Both names build the same scene, a canvas that carries only Buttons.
        SceneManager.scenes["Credits"] = Menu;
        SceneManager.scenes["GameTest"] = Game;
    }

    static void Menu() => buttons = Add<Buttons>(new GameObject("Canvas"));

    /// <summary>
    /// Builds each part before whatever refers to it, because Add sets references at once: the
    /// particle before the shots, the shots before the player and the thrower, and every enemy
    /// prefab before the spawner's list.
    /// </summary>
    static void Game()
    {
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);
        Add<Camera>(camera);
        Add<CameraScript>(camera);

        var canvas = new GameObject("Canvas");
        buttons = Add<Buttons>(canvas);
        hpBar = Add<Slider>(new GameObject("HP Bar", canvas));
        gameOver = new GameObject("Game Over Button", canvas);
        gameOver.SetActive(false);
        prompt = Add<TMP_Text>(new GameObject("Prompt", canvas));
        var scoreLabel = new GameObject("Score", canvas) { tag = "Scoremanager" };
        score = Add<TMP_Text>(scoreLabel);
        Add<ScoreManager>(scoreLabel, ("scoreText", score));

        // Asset objects are not live, so they get no messages, are not found by tag and take part
        // in no contacts; the copies Instantiate makes are live.
        var particle = Asset("Particle");
        Add<ParticleSystem>(particle);
        var shot = Asset("Possess Shot", "MindProjectile");
        Body(shot, 0.2f);
        Add<PossesBall>(shot, ("time", 2f), ("damage", 5f), ("particle", particle));

        // With radius 0.4 at the origin, the player starts inside the fire zone's trigger, whose
        // reach is 2 × 2 = 4, so the first frame's contacts send OnTriggerEnter2D to both objects.
        player = new GameObject("Player") { tag = "Player", layer = DamageLayer };
        Body(player, 0.4f);
        Add<Animator>(player);
        Add<SpriteRenderer>(player);
        Add<PlayerController>(player, ("speed", 5f), ("heatUpTime", 3f), ("cooldowntime", 0.5f), ("prefab_Shoot", shot), ("shootSpeed", 12f));
        Add<HP>(player, ("hp", 100f), ("maxhp", 100f), ("myslider", hpBar), ("Button", gameOver));

        fireZone = new GameObject("Firezone");
        // Collider radii are multiplied by localScale.x, so this scale doubles the trigger's reach
        // to 4 units, the same as the flames' shape radius.
        fireZone.transform.localScale = new Vector3(2, 2, 1);
        Add<Collider2D>(fireZone, ("radius", 2f), ("isTrigger", true));
        var flames = Add<ParticleSystem>(fireZone, ("shapeRadius", 4f));
        Add<Firezone>(fireZone, ("cooldowntime", 2f), ("decrease", 0.05f), ("maxSize", 3f), ("maxPartecl", 6f),
            ("myPartcel", flames), ("myLight", Add<Light2D>(fireZone)), ("maxLight", 1f));

        var bonfire = new GameObject("Bonfire") { tag = "BoneFire" };
        // The bonfire's 0.5 trigger and the player's 0.4 circle touch only when their centres are
        // less than 0.9 apart, so at 1.5 units the player starts outside it.
        bonfire.transform.position = new Vector3(1.5f, 0, 0);
        Add<Collider2D>(bonfire, ("radius", 0.5f), ("isTrigger", true));
        Add<Bonfire>(bonfire, ("player", player), ("speak", prompt), ("firezone", fireZone));
        Add<AlwinsBonefire>(bonfire);

        var snowfall = new GameObject("Snow");
        snow = Add<ParticleSystem>(snowfall);
        Add<SnowScript>(snowfall, ("snow", snow));

        var snowball = Asset("Snowball", "Icespell");
        Body(snowball, 0.2f);
        Add<Snowball>(snowball, ("time", 3f), ("damage", 2f), ("particle", particle));

        // Each Enemy call refills the same weapon variable, so each script below gets the Weapon
        // child of its own prefab.
        var basic = Enemy("BasicEnemy", particle, out GameObject weapon);
        Add<BasicEnemy>(basic, ("Weapon", weapon), ("speed", 100f), ("lookRange", 8f), ("cooldowntime", 1f));
        var thrower = Enemy("Snowball Thrower", particle, out weapon);
        Add<Range>(thrower, ("weapon", weapon), ("anim", thrower.GetComponent<Animator>()), ("weaponAnim", weapon.GetComponent<Animator>()),
            ("prefab_Snowball", snowball), ("snowballSpeed", 8f), ("speed", 100f), ("lookRange", 8f), ("cooldowntime", 2f));
        var bomber = Enemy("Bomber", particle, out weapon);
        Add<Bomber>(bomber, ("Weapon", weapon), ("particle", particle), ("speed", 150f), ("lookRange", 8f), ("cooldowntime", 0.5f));
        var rotating = Enemy("Rotating Enemy", particle, out weapon);
        Add<Enemy_RotationObject>(rotating, ("Weapon", weapon), ("rotationObject", new GameObject("Rotation", rotating)),
            ("speed", 100f), ("lookRange", 8f), ("cooldowntime", 1f));
        var lancer = Enemy("Lancer", particle, out weapon);
        Add<LanceEnemy1>(lancer, ("Weapon", weapon), ("_rl", Add<LineRenderer>(lancer)), ("anim", lancer.GetComponent<Animator>()),
            ("_dashSpeed", 500f), ("_dashCharge", 1f), ("_dashTime", 0.4f), ("cooldowntime", 1f));
        var oldLancer = Enemy("Old Lancer", particle, out weapon);
        Add<LineRenderer>(oldLancer);
        Add<LanceEnemy>(oldLancer, ("Weapon", weapon), ("anim", oldLancer.GetComponent<Animator>()), ("speed", 100f), ("lookRange", 8f), ("cooldowntime", 1f));

        // An entry's position in this array sets its startSpawn to 5 × index: 0 for the thrower, 5
        // for the bomber, up to 25 for the basic enemy.
        enemyPrefabs = new[] { thrower, bomber, rotating, lancer, oldLancer, basic };
        Add<EnemySpawner>(new GameObject("EnemySpawner"), ("spawnRadius", 15f), ("enemy", enemyPrefabs.Select((prefab, i) => new ObejectsToSpawn
        {
            enemyToSpawn = prefab, startSpawn = 5 * i, currentSpawnRat = 20, decreaseSpawnRate = 10, minSpawnRate = 10,
            currentMaxEnemyCount = 2, increasMaxEnemyCount = 15,
        }).ToArray()));
    }

    static GameObject Asset(string name, string tag = "Untagged") => new GameObject(name) { tag = tag, isAsset = true };

    /// <summary>
    /// A solid circle with no trigger flag, so touching another solid circle sends
    /// OnCollisionEnter2D, not the trigger message.
    /// </summary>
    static void Body(GameObject o, float radius)
    {
        Add<Rigidbody2D>(o);
        Add<Collider2D>(o, ("radius", radius));
    }

    /// <summary>An enemy prefab with what every enemy script reads, and its Weapon child.</summary>
    static GameObject Enemy(string name, GameObject particle, out GameObject weapon)
    {
        var enemy = Asset(name);
        enemy.layer = DamageLayer;
        Body(enemy, 0.4f);
        Add<Animator>(enemy);
        Add<SpriteRenderer>(enemy);
        Add<HP>(enemy, ("hp", 10f), ("maxhp", 10f));
        // The child keeps its offset from the enemy, so the weapon's trigger circle moves with it.
        weapon = new GameObject("Weapon", enemy);
        Add<Weapon>(weapon, ("damage", 0.5f), ("particle", particle));
        Add<Animator>(weapon);
        Add<Collider2D>(weapon, ("radius", 0.5f), ("isTrigger", true));
        return enemy;
    }

    /// <summary>Adds a component with its fields set as the inspector would, each sound event named after its field.</summary>
    public static T Add<T>(GameObject o, params (string name, object value)[] fields) where T : Component
    {
        // Includes private fields, so [SerializeField] fields can be set by name; private fields
        // declared in a base class of T are not found this way.
        const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        T c = o.AddComponent<T>();
        // A field still null after AddComponent fails the pattern and is left unnamed.
        foreach (FieldInfo f in typeof(T).GetFields(any))
            if (f.GetValue(c) is AK.Wwise.Event sound) sound.Name = f.Name;
        // A name with no matching field makes GetField return null, so SetValue then throws
        // NullReferenceException; a value of the wrong type throws ArgumentException. Fields are
        // set before Start, which only runs in the next Engine.Step.
        foreach (var (name, value) in fields) typeof(T).GetField(name, any).SetValue(c, value);
        return c;
    }
}

public static class Program
{
    const string Usage = "commands: keys H V | mouse X Y | click X Y | press E | button Play|Credits|Menu|Quit | wait S | show";

    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("Start Screen");
        Show();
        string line;
        // Stops at end of input, or once anything has called Application.Quit.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines are skipped. A rejected command is not undone: "keys 1 x" has already
            // set Horizontal to 1 before the second number fails to parse.
            if (words.Length > 0 && !Run(words)) Console.WriteLine(Usage);
        }
    }

    static bool Run(string[] w)
    {
        // Invariant culture parses "0.5" the same under any locale. A missing word throws
        // IndexOutOfRangeException and a non-number throws FormatException; the filter below
        // catches both.
        float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
        try
        {
            switch (w[0])
            {
                case "keys":
                    // Values are clamped, so "keys 3 -2" sets Horizontal to 1 and Vertical to -1;
                    // the axes keep these values until the next keys command.
                    Input.SetAxis("Horizontal", Math.Clamp(F(1), -1, 1));
                    Input.SetAxis("Vertical", Math.Clamp(F(2), -1, 1));
                    return true;
                case "mouse":
                case "click":
                    // Screen pixels from the bottom left. With an 800 × 600 camera of orthographic
                    // size 5, one pixel is 10 / 600 world units, so "click 520 300" lands 120 / 60
                    // = 2 units right of the camera.
                    Input.mousePosition = new Vector3(F(1), F(2), 0);
                    // The press is seen only during the next Engine.Step, which clears it, so a
                    // click needs a wait after it to have any effect.
                    if (w[0] == "click") Input.PressMouseButton(0);
                    return true;
                case "press":
                    // Enum.Parse is case-sensitive and KeyCode names only E, so another name
                    // throws ArgumentException and the usage line is printed.
                    Input.PressKey(Enum.Parse<KeyCode>(w[1]));
                    return true;
                case "button":
                    // "button Play" looks up OnPlayButton; GetMethod matches case exactly and
                    // finds public methods only.
                    MethodInfo handler = typeof(Buttons).GetMethod("On" + w[1] + "Button");
                    handler?.Invoke(Scenes.buttons, null);
                    return handler != null;
                case "wait":
                    // Rounds seconds to whole frames: "wait 1" runs 50, "wait 0.01" gives 0.5,
                    // which MathF.Round takes to 0, and zero or negative times run none, but the
                    // state is still shown.
                    for (int i = (int)MathF.Round(F(1) / Scenes.Frame); i > 0; i--) Engine.Step(Scenes.Frame);
                    Show();
                    return true;
                case "show":
                    Show();
                    return true;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) { }
        return false;
    }

    /// <summary>What the screen would show, as text.</summary>
    static void Show()
    {
        Console.WriteLine($"== {SceneManager.activeScene} at {Time.time:0.00} s");
        if (SceneManager.activeScene == "GameTest")
        {
            // A destroyed player is no longer live, so the tag lookup gives null, while
            // Scenes.player still refers to it; the controller's flags are printed only when the
            // lookup succeeds.
            GameObject player = GameObject.FindWithTag("Player"), possessed = GameObject.FindWithTag("Possessed");
            var controller = Scenes.player.GetComponent<PlayerController>();
            Console.WriteLine(player == null ? "player: gone" : $"player {Unit(player)}, hp bar {Scenes.hpBar.value:0.#}, " +
                $"controlling {(controller.controlling ? "yes" : "no")}, in the safe zone {(controller.savezone ? "yes" : "no")}");
            Console.WriteLine("possessed: " + (possessed == null ? "none" : Unit(possessed)));
            // Prefabs are not live, so only spawned copies are listed; the player is tagged Player
            // and Weapon children have no HP, so neither appears.
            var enemies = GameObject.FindGameObjectsWithTag("Untagged").Where(o => o.GetComponent<HP>() != null).Select(Unit);
            Console.WriteLine("enemies: " + (enemies.Any() ? string.Join("; ", enemies) : "none"));
            Console.WriteLine($"camera {(Vector2)Camera.main.transform.position}, fire zone scale {Scenes.fireZone.transform.localScale.x:0.00}, snow {Scenes.snow.emissionRate}/s");
            Console.WriteLine($"prompt \"{Scenes.prompt.text}\", score \"{Scenes.score.text}\", game over button {(Scenes.gameOver.activeSelf ? "shown" : "hidden")}");
        }
        // Folds repeats in order of first posting: three posts of one event and one of another
        // print as "A x3, B".
        var sounds = AK.Wwise.Event.posted.GroupBy(s => s).Select(g => g.Count() == 1 ? g.Key : $"{g.Key} x{g.Count()}");
        Console.WriteLine("sounds: " + (sounds.Any() ? string.Join(", ", sounds) : "none"));
        // Cleared so that each Show reports only what was posted since the last one.
        AK.Wwise.Event.posted.Clear();
    }

    /// <summary>
    /// Needs an HP component on o; the player and every enemy prefab have one.
    /// </summary>
    static string Unit(GameObject o) => $"{o.name} {(Vector2)o.transform.position} hp {o.GetComponent<HP>().hp:0.#}";
}
