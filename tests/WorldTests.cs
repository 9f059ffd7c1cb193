/*
 * Exercises the world's systems through the running scene: camera and reticle following, colour
 * recharge copied into shader globals, the spawn trigger, wave paths, enemy damage and zone music
 * crossfades. Places are reached by walking at 5 units a second in 0.02 s frames, so frame counts
 * stand for distances and times.
 */
using UnityEngine;
using Xunit;

public class WorldTests : SceneTest
{
    [Fact]
    public void CameraFollowsThePlayerAndTheReticleTheMouse()
    {
        Input.mousePosition = new Vector3(600, 450, 0);
        Walk(0, -1, 10);

        Vector2 player = State.player.aspect.rigidbody.position;
        AssertNear(player, bootstrap.cameraAspect.rigidbody.position);
        // A quarter of the 13.3 x 10 view right and up of its centre.
        AssertNear(player + new Vector2(10f / 3, 2.5f), State.camera.reticle.position);
    }

    [Fact]
    public void ColoursRechargeAfterTheirDelayIntoTheShaders()
    {
        Press(KeyCode.Alpha2);
        Press(KeyCode.Mouse0);
        Assert.Equal(0.75f, Shader.GetGlobalFloat("_WorldGreen"));

        // The checks bracket the recharge: the value is unchanged 49 frames (0.98 s) after the
        // shot, near 0.85 after 60 (1.2 s) and full after 100 (2 s).
        Frames(49);
        Assert.Equal(0.75f, State.world.g.value);
        Frames(11);
        Assert.InRange(State.world.g.value, 0.84f, 0.87f);
        Frames(40);
        Assert.Equal(1, Shader.GetGlobalFloat("_WorldGreen"));

        // An empty colour waits the longer delay.
        for (int shot = 0; shot < 4; shot++) {
            Press(KeyCode.Mouse0);
        }
        // Four shots empty it; it is still 0 after 98 frames (1.96 s) and rising after 102 (2.04
        // s), so the empty delay falls between those.
        Frames(98);
        Assert.Equal(0, State.world.g.value);
        Frames(4);
        Assert.True(State.world.g.value > 0);
    }

    [Fact]
    public void TheSpawnTriggerSpawnsItsEntriesOnce()
    {
        // A second collider under the player enters in the same step.
        GameObject hand = new GameObject("Hand");
        hand.transform.parent = State.player.aspect.transform;
        hand.AddComponent<BoxCollider2D>().size = new Vector2(1, 1);
        Walk(1, 0, 50);

        // The trigger spawns a red wave of 4 and a blue wave of 3 whose enemies start at health 2,
        // and switches its box off; leaving and re-entering then adds no waves.
        Assert.Collection(State.world.activeEnemyWaves,
                          wave => Assert.Equal((MagicColor.Red, 4), (wave.magicColor, wave.enemies.Count)),
                          wave => Assert.Equal((MagicColor.Blue, 3), (wave.magicColor, wave.enemies.Count)));
        Assert.All(State.world.activeEnemyWaves[0].enemies, enemy => Assert.Contains(enemy.aspect, State.world.redEnemyPool.used));
        Assert.All(State.world.activeEnemyWaves[1].enemies, enemy => Assert.Equal(2, enemy.health));
        Assert.False(State.world.spawnTriggers[0].triggerBox.enabled);

        Walk(-1, 0, 20);
        Walk(1, 0, 20);
        Assert.Equal(2, State.world.activeEnemyWaves.Count);
    }

    [Fact]
    public void InfiniteSpawningKeepsTheTriggerOn()
    {
        // Rebuilds the scene with infinite spawning, so the box stays on and re-entering spawns
        // another two waves, giving 4.
        Start(true);
        Walk(1, 0, 50);
        Walk(-1, 0, 20);
        Walk(1, 0, 20);

        Assert.True(State.world.spawnTriggers[0].triggerBox.enabled);
        Assert.Equal(4, State.world.activeEnemyWaves.Count);
    }

    [Fact]
    public void WavesFollowTheirSinePathAndAreReaimedOffScreen()
    {
        Walk(1, 0, 50);
        WaveState wave = State.world.activeEnemyWaves[0];
        AssertNear(new Vector2(16, 4), wave.startPosition);

        Frames(10);
        // The leader moves 3 units a second along moveDirection and swings by the sine of that
        // distance along the perpendicular tangent.
        float offset = 3 * (Time.fixedTime - wave.spawnTime);
        Vector2 tangent = new Vector2(-wave.moveDirection.y, wave.moveDirection.x);
        AssertNear(wave.startPosition + offset * wave.moveDirection + Mathf.Sin(offset) * tangent, wave.enemies[0].aspect.rigidbody.position);
        Assert.False(wave.enemies[1].aspect.gameObject.activeSelf);
        Frames(20);
        Assert.True(wave.enemies[1].aspect.gameObject.activeSelf);
        // Moving down, the leader is drawn last.
        Assert.Equal(3, wave.enemies[0].aspect.renderer.sortingOrder);

        // Waits, up to 30 s, for the wave to be reaimed, which gives it a new spawnTime; it then
        // heads from its new start towards the player.
        while (State.world.activeEnemyWaves[0].spawnTime == wave.spawnTime && Time.fixedTime < 30) {
            Frames(1);
        }
        wave = State.world.activeEnemyWaves[0];
        AssertNear((State.player.aspect.rigidbody.position - wave.startPosition).normalized, wave.moveDirection);
        Assert.True(wave.moveDirection.y > 0);
        Assert.Equal(0, wave.enemies[0].aspect.renderer.sortingOrder);
    }

    [Fact]
    public void DamageIsAQuarterForTheSameColourAndADeadWaveIsRemoved()
    {
        Walk(1, 0, 50);
        EnemyAspect red = State.world.activeEnemyWaves[0].enemies[0].aspect;

        // Damage in the enemy's own colour is quartered: 1 red takes 0.25, leaving 1.75 of 2.
        Assert.Equal(0.25f, World.DamageEnemy(ref State.world, red, 1, MagicColor.Red));
        Assert.Equal(1.75f, State.world.activeEnemyWaves[0].enemies[0].health);
        World.DamageEnemy(ref State.world, red, 1, MagicColor.Green);
        // The first green hit leaves 0.75 and the second kills, sending the enemy back to its
        // pool; hitting it again returns 0.
        Assert.Equal(1, World.DamageEnemy(ref State.world, red, 1, MagicColor.Green));
        Assert.Contains(red, State.world.redEnemyPool.free);
        Assert.Equal(0, World.DamageEnemy(ref State.world, red, 1, MagicColor.Green));

        // The loop runs over a copy because each kill removes the enemy from the wave's list; once
        // every blue one is dead the wave itself is removed.
        foreach (WaveEnemyState blue in State.world.activeEnemyWaves[1].enemies.ToArray()) {
            World.DamageEnemy(ref State.world, blue.aspect, 2, MagicColor.Red);
        }
        Assert.Single(State.world.activeEnemyWaves);
    }

    [Fact]
    public void ZonesCrossFadeTheMusicForwardInThreeSecondsAndBackInTwo()
    {
        AudioSource[] sources = State.audio.backgroundSources;
        // Round the spawn trigger, above the zones, then down into zone 1.
        Walk(0, 1, 110);
        Walk(1, 0, 200);
        Walk(0, -1, 10);
        Assert.Equal(1, State.audio.backgroundZoneIndex);
        Assert.True(sources[1].isPlaying);

        // Halfway through the 3 s forward fade both sources sit at 0.5; after 3.1 s the old one
        // has stopped.
        FramesSinceZoneChange(1.5f);
        Assert.Equal(0.5f, sources[1].volume, 2);
        Assert.Equal(0.5f, sources[0].volume, 2);
        FramesSinceZoneChange(3.1f);
        Assert.False(sources[0].isPlaying);
        Assert.Equal(1, sources[1].volume);

        Walk(0, 1, 10);
        Walk(-1, 0, 200);
        Walk(0, -1, 10);
        Assert.Equal(0, State.audio.backgroundZoneIndex);
        // Going back fades in 2 s, so both reach 0.5 after 1 s and zone 1's source stops at 0
        // after 2.1 s.
        FramesSinceZoneChange(1);
        Assert.Equal(0.5f, sources[0].volume, 2);
        FramesSinceZoneChange(2.1f);
        Assert.False(sources[1].isPlaying);
        Assert.Equal(0, sources[1].volume);
    }

    static void FramesSinceZoneChange(float seconds)
    {
        // The 0.001 slack lets a fixedTime that float rounding leaves just under the target count
        // as reached, instead of running one frame more.
        while (Time.fixedTime < State.audio.zoneChangeTime + seconds - 0.001f) {
            Frames(1);
        }
    }
}
