/*
 * Each test rebuilds a scene with Load, which resets both input axes and the list of posted
 * sounds. It then drives input and time through Run, RunUntil, Click and Possess, and asserts on
 * the resulting objects, tags, components and sound log. The assembly turns off parallel runs
 * because all of this state is static and shared between tests.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Game;

public class MenuTests
{
    [Fact]
    public void ButtonsLoadTheScenesAndQuit()
    {
        // Walks the start-screen button handlers in order: play, credits, back to the menu, then
        // quit. After each press it checks which scene is active, and at the end that a quit was
        // requested.
        Load("Start Screen");
        Scenes.buttons.OnPlayButton();
        Assert.Equal("GameTest", SceneManager.activeScene);
        Scenes.buttons.OnCreditsButton();
        Assert.Equal("Credits", SceneManager.activeScene);
        Scenes.buttons.OnMenuButton();
        Assert.Equal("Start Screen", SceneManager.activeScene);
        Scenes.buttons.OnQuitButton();
        Assert.True(Application.quitRequested);
    }
}

public class PlayerTests
{
    [Fact]
    public void AxesWalkThePlayerAndFlipItsSprite()
    {
        Load();
        Input.SetAxis("Horizontal", -1);
        // Half a second at full left axis is expected to carry the player more than two units left
        // and mirror its sprite.
        Run(0.5f);
        Assert.True(Player.transform.position.x < -2);
        Assert.True(Player.GetComponent<SpriteRenderer>().flipX);
        Assert.Equal(-1, Player.GetComponent<Animator>().floats["Horizontal"]);
    }

    [Fact]
    public void AClickOnceTheCooldownHasPassedFiresAShotThatExpires()
    {
        Load();
        // The shot fires only after this 0.6 s wait; AClickBeforeTheCooldownDoesNothing shows that
        // a click straight after Load spawns nothing.
        Run(0.6f);
        // With the camera at x 0, Click maps (3, 0) to the screen point (400 + 60·3, 300) = (580,
        // 300).
        Click(new Vector3(3, 0, 0));
        Run(0.02f);
        GameObject shot = GameObject.FindWithTag("MindProjectile");
        // One frame after the click, the shot is expected one unit out along the aim, moving at 12
        // units per second. A further 2.1 s must remove it.
        Assert.Equal(1, shot.transform.position.x, 3);
        Assert.Equal(12, shot.GetComponent<Rigidbody2D>().velocity.x, 3);
        Run(2.1f);
        Assert.Null(GameObject.FindWithTag("MindProjectile"));
    }

    [Fact]
    public void AShotIsSpentOnAWallWithoutPossessingIt()
    {
        Load();
        Run(0.6f);
        // The wall has a collider but no HP. The shot must be used up on it while the wall stays
        // "Untagged", and the possess sound is still logged.
        var wall = new GameObject("Wall");
        wall.transform.position = new Vector3(3, 0, 0);
        Scenes.Add<Collider2D>(wall);
        Click(wall.transform.position);
        Run(0.3f);
        Assert.Null(GameObject.FindWithTag("MindProjectile"));
        Assert.Equal("Untagged", wall.tag);
        Assert.Contains("posses on Possess Shot(Clone)", AK.Wwise.Event.posted);
    }

    [Fact]
    public void AClickBeforeTheCooldownDoesNothing()
    {
        Load();
        Click(new Vector3(3, 0, 0));
        Run(0.1f);
        Assert.Null(GameObject.FindWithTag("MindProjectile"));
    }

    [Fact]
    public void ASnowballHurtsAndSlowsBothAxes()
    {
        Load();
        GameObject prefab = Scenes.enemyPrefabs[0].GetComponent<Range>().prefab_Snowball;
        // The snowball is taken from the first enemy prefab's Range component and dropped 1.5
        // units above the player, falling at 8 units per second.
        Object.Instantiate(prefab, new Vector3(0, 1.5f, 0), Quaternion.identity).GetComponent<Rigidbody2D>().velocity = new Vector2(0, -8);
        Assert.True(RunUntil(() => GameObject.FindWithTag("Icespell") == null, 0.5f));
        Assert.True(PlayerHP.hp < 100);
        Input.SetAxis("Horizontal", 1);
        Run(0.5f);
        // In AxesWalkThePlayerAndFlipItsSprite, half a second of walking covers more than two
        // units. Staying under one unit here is what shows the slow.
        Assert.True(Player.transform.position.x < 1);
    }
}

public class PossessionTests
{
    [Theory]
    [InlineData("BasicEnemy")]
    [InlineData("Rotating Enemy")]
    [InlineData("Bomber")]
    [InlineData("Snowball Thrower")]
    [InlineData("Lancer")]
    public void AShotEnemyIsControlledUntilItDies(string prefab)
    {
        Load();
        Run(0.6f);
        // The enemy is spawned four units above the player, so the shot fired by Possess has a
        // short path to it.
        GameObject unit = Spawn(prefab, 0, 4);
        Possess(unit);
        Run(0.04f);
        // Once possessed, the unit is expected at 5 hp, and the camera is centred on it in x and
        // y.
        Assert.Equal(5, unit.GetComponent<HP>().hp);
        Assert.True(Player.GetComponent<PlayerController>().controlling);
        Assert.Equal(new Vector2(unit.transform.position.x, unit.transform.position.y), (Vector2)Camera.main.transform.position);
        Input.SetAxis("Horizontal", 1);
        Run(0.1f);
        // While the player controls the unit, the horizontal axis must leave the player's own body
        // at x 0.
        Assert.Equal(0, Player.transform.position.x);
        // Setting the unit's hp to zero must end control and leave nothing tagged "Possessed".
        unit.GetComponent<HP>().hp = 0;
        Run(0.04f);
        Assert.False(Player.GetComponent<PlayerController>().controlling);
        Assert.Null(GameObject.FindWithTag("Possessed"));
    }

    [Fact]
    public void APossessedLancerDropsTheDashItWasCharging()
    {
        Load();
        Run(0.6f);
        GameObject lancer = Spawn("Lancer", 0, 4);
        Possess(lancer);
        Run(1);
        // A full second after possession the lancer is still at its spawn height of 4, so it made
        // no dash.
        Assert.Equal(4, lancer.transform.position.y, 3);
    }

    [Fact]
    public void AControlledRotatingEnemyMovesFifteenfoldAndEachClickDoublesDamage()
    {
        Load();
        Run(0.6f);
        GameObject unit = Spawn("Rotating Enemy", 0, 4);
        Possess(unit);
        Input.SetAxis("Horizontal", 1);
        float x = unit.transform.position.x;
        Run(0.2f);
        // In 0.2 s the controlled unit must cover more than five units, far above a walking pace.
        Assert.True(unit.transform.position.x - x > 5);
        Run(1);
        // Click uses only the x and y of the offset, so Vector3.forward aims at the world origin.
        Click(Vector3.forward);
        Run(0.02f);
        Assert.Equal(1, unit.GetComponent<Enemy_RotationObject>().Weapon.GetComponent<Weapon>().damage);
    }
}

public class EnemyTests
{
    [Fact]
    public void AMeleeEnemyChasesAndHitsThePlayerWithDoublingDamage()
    {
        Load();
        GameObject enemy = Spawn("BasicEnemy", 0, 4);
        // The threshold 99.9 catches the first hit of any size within five seconds. The weapon's
        // damage is then expected to read 1.
        Assert.True(RunUntil(() => PlayerHP.hp < 99.9f, 5));
        Assert.Equal(1, enemy.GetComponent<BasicEnemy>().Weapon.GetComponent<Weapon>().damage);
    }

    [Fact]
    public void ABomberExplodesNearThePlayerAndScores()
    {
        Load();
        Spawn("Bomber", 0, 4);
        // The Bomber must disappear within three seconds, log its attack sound and raise the score
        // to 1.
        Assert.True(RunUntil(() => Enemies("Bomber").Length == 0, 3));
        Assert.Contains("attack on Bomber(Clone)", AK.Wwise.Event.posted);
        Assert.Equal("Score:1", Scenes.score.text);
    }

    [Fact]
    public void AThrowerClosesInThenThrowsASnowballTwoUnitsOut()
    {
        Load();
        GameObject thrower = Spawn("Snowball Thrower", 0, 12);
        Run(0.2f);
        Assert.True(thrower.transform.position.y < 12);
        Assert.True(RunUntil(() => GameObject.FindWithTag("Icespell") != null, 5));
        GameObject snowball = GameObject.FindWithTag("Icespell");
        // The snowball must appear two units below the thrower's position at that frame and move
        // down at 8 units per second.
        Assert.Equal(thrower.transform.position.y - 2, snowball.transform.position.y, 3);
        Assert.Equal(-8, snowball.GetComponent<Rigidbody2D>().velocity.y, 3);
    }

    [Fact]
    public void ALancerAimsAlongItsDashThenPushesThere()
    {
        Load();
        GameObject lancer = Spawn("Lancer", -4, 0);
        Run(0.1f);
        // After 0.1 s, the lancer at (-4, 0) aims its line at the origin. Its weapon points along
        // +x and its sprite is flipped.
        Assert.Equal(new Vector3(), lancer.GetComponent<LineRenderer>().points[1]);
        Assert.Equal(1, lancer.GetComponent<LanceEnemy1>().Weapon.transform.up.x, 3);
        Assert.True(lancer.GetComponent<SpriteRenderer>().flipX);
        Run(1.5f);
        Assert.True(lancer.transform.position.x > -3);
    }

    [Theory]
    [InlineData("BasicEnemy")]
    [InlineData("Rotating Enemy")]
    [InlineData("Bomber")]
    [InlineData("Snowball Thrower")]
    public void EnemiesChaseAsFastAtAnyFrameRate(string prefab)
    {
        // Each call reloads the scene, so the runs with two frame lengths start from the same
        // state. Run(1, 0.02) takes 50 steps and Run(1, 0.04) takes 25, and the distances covered
        // must agree within 0.1.
        float Chase(float frame)
        {
            Load();
            GameObject enemy = Spawn(prefab, 0, 14);
            Run(1, frame);
            return 14 - enemy.transform.position.y;
        }
        Assert.Equal(Chase(0.02f), Chase(0.04f), 0.1);
    }

    [Fact]
    public void AnOldLancerDashesOnceAtThePossessedUnitInRangeElseAQuarterWayToThePlayer()
    {
        Load();
        Run(0.6f);
        GameObject unit = Spawn("BasicEnemy", 0, 4);
        Possess(unit);
        GameObject lancer = Spawn("Old Lancer", 5, 0), far = Spawn("Old Lancer", 20, 0);
        Run(0.1f);
        Vector3 aim = unit.transform.position;
        // The line starts at the lancer's own position, and its end is the possessed unit's
        // position.
        Assert.Equal(new Vector3(5, 0, 0), lancer.GetComponent<LineRenderer>().points[0]);
        Assert.Equal(aim, lancer.GetComponent<LineRenderer>().points[1]);
        // The far lancer at x 20 has no possessed unit in reach and aims a quarter of the way
        // toward the player: 20 − 20/4 = 15.
        Assert.Equal(new Vector3(15, 0, 0), far.GetComponent<LineRenderer>().points[1]);
        Input.SetAxis("Horizontal", 1);
        Run(0.2f);
        // Moving the possessed unit must not move the aim, so the target is fixed once chosen.
        Assert.Equal(aim, lancer.GetComponent<LineRenderer>().points[1]);
        Run(2.3f);
        // After 2.5 s the lancer still sits at x 5. Only in the following second must it have
        // moved left.
        Assert.Equal(5, lancer.transform.position.x, 3);
        Run(1);
        Assert.True(lancer.transform.position.x < 5);
    }

    [Fact]
    public void WavesStartAfterTheDelayOnTheCircleUpToTheCap()
    {
        Load();
        // startSpawn 1 delays the first spawn to about one second in. currentMaxEnemyCount 2 caps
        // the wave at two, and enemyCountTimer 4 sets when that cap is raised. Prefab index 5 is
        // the one whose clones are named "BasicEnemy(Clone)".
        var wave = new ObejectsToSpawn { enemyToSpawn = Scenes.enemyPrefabs[5], startSpawn = 1, currentSpawnRat = 0.2f, minSpawnRate = 0.2f, currentMaxEnemyCount = 2, increasMaxEnemyCount = 100, timer = 0, enemyCountTimer = 4 };
        Scenes.Add<EnemySpawner>(new GameObject("Spawner"), ("spawnRadius", 20f), ("enemy", new[] { wave }));
        // The player is moved far away before time starts, and the spawn distance is measured from
        // the camera.
        Player.transform.position = new Vector3(0, -30, 0);
        Run(0.9f);
        Assert.Empty(Enemies("BasicEnemy"));
        Assert.True(RunUntil(() => Enemies("BasicEnemy").Length > 0, 0.2f));
        // The first enemy must spawn exactly spawnRadius, 20 units, from the camera.
        Assert.Equal(20, Vector2.Distance(Enemies("BasicEnemy")[0].transform.position, Camera.main.transform.position), 3);
        Run(2);
        // Two seconds later the cap of two holds. After 2.2 s more, a third enemy is expected once
        // the cap has been raised.
        Assert.Equal(2, Enemies("BasicEnemy").Length);
        Run(2.2f);
        Assert.Equal(3, Enemies("BasicEnemy").Length);
    }
}

public class WeaponTests
{
    [Fact]
    public void ASwingHitsTheFirstDamageLayerHPToEnterOnce()
    {
        Load();
        var weapon = new GameObject("Weapon");
        Scenes.Add<Animator>(weapon);
        Scenes.Add<Collider2D>(weapon, ("isTrigger", true));
        var swing = Scenes.Add<Weapon>(weapon, ("damage", 3f), ("particle", new GameObject("Particle") { isAsset = true }));
        // The targets sit at y 40, away from the scene's actors. The first is on layer 0, the
        // other two on the damage layer.
        GameObject other = Target(0, 20), first = Target(Scenes.DamageLayer, 22), second = Target(Scenes.DamageLayer, 24);
        Run(0.02f);
        swing.WeaponAttack();
        foreach (GameObject target in new[] { other, first, second })
        {
            weapon.transform.position = target.transform.position;
            Run(0.02f);
        }
        // The weapon is moved onto each target for one frame. Only the first damage-layer target
        // loses the 3 damage; the layer-0 target and the later one keep their full 10.
        Assert.Equal(new[] { 10f, 7f, 10f }, new[] { other, first, second }.Select(t => t.GetComponent<HP>().hp));
    }

    [Fact]
    public void ABombHurtsEveryHPWithinFiveAndSparksOnce()
    {
        Load();
        var bomb = new GameObject("Bomb");
        bomb.transform.position = new Vector3(20, 40, 0);
        Scenes.Add<Animator>(bomb);
        Scenes.Add<Collider2D>(bomb, ("isTrigger", true));
        var blast = Scenes.Add<Bomb>(bomb, ("damage", 4f), ("particle", new GameObject("Spark") { tag = "Spark", isAsset = true }));
        // The near target sits 3 units from the bomb and the far one 10.
        GameObject near = Target(Scenes.DamageLayer, 23), far = Target(Scenes.DamageLayer, 30);
        Run(0.02f);
        blast.WeaponAttack();
        // The bomb's 4 damage lands at once on the near target (10 → 6) and leaves the far one
        // whole.
        Assert.Equal(6, near.GetComponent<HP>().hp);
        Assert.Equal(10, far.GetComponent<HP>().hp);
        foreach (GameObject target in new[] { near, far })
        {
            target.transform.position = bomb.transform.position;
            Run(0.02f);
        }
        // Moving both targets onto the bomb afterwards must still leave exactly one object tagged
        // "Spark".
        Assert.Single(GameObject.FindGameObjectsWithTag("Spark"));
    }
}

public class HealthTests
{
    [Fact]
    public void HealStopsAtMaxAndThePlayersDeathShowsTheGameOverButton()
    {
        Load();
        Run(0.1f);
        Assert.Equal(100, PlayerHP.hp);
        PlayerHP.hp = 60;
        Run(0.02f);
        // One 0.02 s frame in the fire zone adds 0.05 hp, which the bar shows. This matches 2.5 hp
        // per second, and ThePlayerHealsInsideTheFireZoneAndFreezesOutside's 0.5 gain over 0.2 s.
        Assert.Equal(60.05f, Scenes.hpBar.value, 3);
        PlayerHP.hp = -1;
        Run(0.04f);
        // At negative hp the player object must be gone, the game-over button active and the death
        // sound logged.
        Assert.Null(GameObject.FindWithTag("Player"));
        Assert.True(Scenes.gameOver.activeSelf);
        Assert.Contains("death on Player", AK.Wwise.Event.posted);
    }

    [Fact]
    public void AnEnemysDeathAddsAPointToTheScore()
    {
        Load();
        Run(0.02f);
        Assert.Equal("Score:0", Scenes.score.text);
        // The enemy is spawned 30 units off and killed at once, so only its death changes the
        // score.
        Spawn("BasicEnemy", 0, 30).GetComponent<HP>().hp = 0;
        Run(0.04f);
        Assert.Equal("Score:1", Scenes.score.text);
    }

    [Fact]
    public void ThePlayerHealsInsideTheFireZoneAndFreezesOutside()
    {
        Load();
        Run(0.02f);
        PlayerHP.hp = 50;
        Run(0.2f);
        Assert.Equal(50.5f, PlayerHP.hp, 3);
        // At x 10 the player must be outside the fire zone, and its hp must fall below 50 within
        // 0.2 s.
        Player.transform.position = new Vector3(10, 0, 0);
        Run(0.2f);
        Assert.False(Player.GetComponent<PlayerController>().savezone);
        Assert.True(PlayerHP.hp < 50);
    }
}

public class FireTests
{
    [Fact]
    public void TheFireZoneShrinksEachCooldownAndKindlesOnlyBelowMaxSize()
    {
        Load();
        Run(2.1f);
        // After 2.1 s the zone's scale has dropped by 0.05 to 1.95, and the particle shape radius
        // to 3.95.
        Assert.Equal(1.95f, Scenes.fireZone.transform.localScale.x, 3);
        Assert.Equal(3.95f, Scenes.fireZone.GetComponent<ParticleSystem>().shapeRadius, 3);
        Scenes.fireZone.transform.localScale = new Vector3(3.2f, 3.2f, 1);
        Scenes.fireZone.GetComponent<Firezone>().kindle(new Vector3(0.5f, 0.5f, 0));
        // At scale 3.2, kindle must leave the scale unchanged.
        Assert.Equal(3.2f, Scenes.fireZone.transform.localScale.x, 3);
        Scenes.fireZone.transform.localScale = new Vector3(0.03f, 0.03f, 1);
        Scenes.fireZone.GetComponent<ParticleSystem>().shapeRadius = 0.03f;
        Run(2.1f);
        // A zone at 0.03 must end at exactly 0 after the next shrink, not go negative.
        Assert.Equal(0, Scenes.fireZone.transform.localScale.x);
        Assert.Equal(0, Scenes.fireZone.GetComponent<ParticleSystem>().shapeRadius);
    }

    [Fact]
    public void AtTheBonfireEKindlesTheFireZone()
    {
        Load();
        Run(0.02f);
        Assert.Contains("bonFire on Bonfire", AK.Wwise.Event.posted);
        // At 1.2 units from the bonfire the prompt appears, and pressing E grows the zone to scale
        // 2.5. At x −3 the prompt text is empty again.
        Player.transform.position = new Vector3(1.2f, 0, 0);
        Run(0.02f);
        Assert.Equal("Press E to kindle", Scenes.prompt.text);
        Input.PressKey(KeyCode.E);
        Run(0.02f);
        Assert.Equal(2.5f, Scenes.fireZone.transform.localScale.x, 3);
        Player.transform.position = new Vector3(-3, 0, 0);
        Run(0.02f);
        Assert.Equal("", Scenes.prompt.text);
    }

    [Fact]
    public void SnowIsLightNearAnyBonfireAndHeavyFarFromAll()
    {
        Load();
        new GameObject("Far Bonfire") { tag = "BoneFire" }.transform.position = new Vector3(100, 0, 0);
        Run(0.02f);
        Assert.Equal(50, Scenes.snow.emissionRate);
        // At x 50 the player is 50 units from both bonfires, which counts as far from all, so the
        // snow rate doubles from 50 to 100.
        Player.transform.position = new Vector3(50, 0, 0);
        Run(0.02f);
        Assert.Equal(100, Scenes.snow.emissionRate);
    }

    [Fact]
    public void TheCameraFollowsThePlayerAndPlaysTheAmbience()
    {
        Load();
        Input.SetAxis("Vertical", 1);
        Run(0.2f);
        // The camera keeps the player's x and y and sits 10 units back on z.
        Assert.Equal(Player.transform.position + new Vector3(0, 0, -10), Camera.main.transform.position);
        Assert.Contains("atmo on Main Camera", AK.Wwise.Event.posted);
    }
}
