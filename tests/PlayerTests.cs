/*
 * Drives the player through the host scene with the base class's helpers, which set the stub's
 * input and step whole 0.02 s frames, then checks game state, pools and the sound lines written to
 * the console. Each test starts from a freshly built scene.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest
{
    [Fact]
    public void MovesByTheNormalisedAxesAtMoveSpeed()
    {
        Walk(1, 1, 10);

        // 5 units a second for 0.2 s along the diagonal.
        float side = 1 / Mathf.Sin(Mathf.PI / 4) / 2;
        // One unit along the normalised (1, 1) gives each axis √2 / 2 ≈ 0.707, which is what side
        // works out to.
        AssertNear(new Vector2(side, side), State.player.aspect.rigidbody.position);
    }

    [Fact]
    public void ColourKeysAndWheelPickAndStepRound()
    {
        Press(KeyCode.Alpha3);
        Assert.Equal(MagicColor.Blue, State.player.selectedColor);

        // The axis is held for one frame and then set back to 0, since a held axis queues its
        // action every frame; wheel up steps forward and wraps Blue round to Red.
        Input.SetAxis("Mouse Wheel Up", 1);
        Frames(1);
        Input.SetAxis("Mouse Wheel Up", 0);
        Frames(1);
        Assert.Equal(MagicColor.Red, State.player.selectedColor);

        // Wheel down steps back and wraps Red round to Blue, and Mouse3 then steps back once more
        // to Green.
        Input.SetAxis("Mouse Wheel Down", 1);
        Frames(1);
        Input.SetAxis("Mouse Wheel Down", 0);
        Frames(1);
        Assert.Equal(MagicColor.Blue, State.player.selectedColor);

        Press(KeyCode.Mouse3);
        Assert.Equal(MagicColor.Green, State.player.selectedColor);
    }

    [Fact]
    public void ShotsSpendTheColourUntilItRunsDry()
    {
        // (800, 300) is level with the centre of the 800 x 600 screen, where the camera keeps the
        // player, so the shot heads along +x.
        Input.mousePosition = new Vector3(800, 300, 0);
        Press(KeyCode.Mouse0);

        // Each shot spends 0.25 of the colour, so 1 drops to 0.75 here and reaches 0 after the
        // next three.
        Assert.Equal(0.75f, State.world.r.value);
        Assert.Equal(Time.fixedTime, State.world.r.lastUsedTime);
        ProjectileState shot = Assert.Single(State.player.projectiles);
        Assert.Equal(MagicColor.Red, shot.magicColor);
        Assert.True(shot.aspect.gameObject.activeSelf);
        AssertNear(new Vector2(1, 0), shot.direction);
        Assert.Contains("sound: SFX Source projectileShootRed", speaker.ToString());

        Press(KeyCode.Mouse0);
        Press(KeyCode.Mouse0);
        Press(KeyCode.Mouse0);
        Assert.Equal(0, State.world.r.value);

        // A fifth press with the colour empty makes no projectile, so the count stays at 4 and the
        // last sound is the whiff.
        Press(KeyCode.Mouse0);
        Assert.Equal(4, State.player.projectiles.Count);
        Assert.EndsWith("projectileWhiff\n", speaker.ToString());

        // Shots that leave the view go back to the pool.
        Frames(50);
        Assert.Empty(State.player.projectiles);
        Assert.Equal(20, State.projectilePool.free.Count);
    }

    [Fact]
    public void AProjectileKillsAnEnemyAndBothGoBackToTheirPools()
    {
        // One second right reaches the spawn trigger; green is picked because a shot in the
        // enemy's own red does only a quarter of the damage.
        Walk(1, 0, 50);
        Press(KeyCode.Alpha2);
        WaveState wave = State.world.activeEnemyWaves[0];
        EnemyAspect target = wave.enemies[0].aspect;
        Camera camera = bootstrap.cameraAspect.camera;

        // Aims each green shot at where the leader is.
        for (int shot = 0; shot < 4 && target.gameObject.activeSelf; shot++) {
            Vector3 viewport = camera.WorldToViewportPoint(target.rigidbody.position);
            Input.mousePosition = new Vector3(viewport.x * camera.pixelWidth, viewport.y * camera.pixelHeight, 0);
            Press(KeyCode.Mouse0);
            Frames(20);
        }

        Assert.False(target.gameObject.activeSelf);
        Assert.Contains(target, State.world.redEnemyPool.free);
        Assert.Equal(3, wave.enemies.Count);
        Assert.Contains("sound: SFX Source projectileHit", speaker.ToString());
        Frames(50);
        Assert.Equal(20, State.projectilePool.free.Count);
    }

    [Fact]
    public void EnemyContactHurtsShakesAndAtNoHealthLoses()
    {
        Walk(1, 0, 50);
        Transform camera = bootstrap.cameraAspect.camera.transform;

        // Walking into the spawn puts the player in the enemies' path, and the loop runs until the
        // first hit.
        while (State.player.health == 3) {
            Frames(1);
        }
        Assert.True(bootstrap.cameraShake.enabled);
        Assert.NotEqual(0, camera.localPosition.x);
        Assert.Contains("sound: SFX Source playerHit", speaker.ToString());

        // The 20 s cap ends the loop if health never reaches 0; the 200 extra frames (4 s) let the
        // shake stop.
        while (State.player.health > 0 && Time.fixedTime < 20) {
            Frames(1);
        }
        Frames(200);
        Assert.Equal(0, State.player.health);
        Assert.False(bootstrap.cameraShake.enabled);
        AssertNear(new Vector2(0, 0), camera.localPosition);
        // Splitting on gameLose gives two parts, so the lose sound played once.
        Assert.Equal(2, speaker.ToString().Split("gameLose").Length);

        Vector2 position = State.player.aspect.rigidbody.position;
        Walk(1, 0, 10);
        AssertNear(position, State.player.aspect.rigidbody.position);
    }

    [Fact]
    public void EnteringTheLevelEndWins()
    {
        // 400 frames is 8 s, or 40 units at 5 units a second.
        Walk(1, 0, 400);

        Assert.Contains("sound: SFX Source gameWin", speaker.ToString());
    }
}
