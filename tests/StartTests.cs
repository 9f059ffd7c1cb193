/*
 * Checks what the scene holds after its first frame, how one frame's keys and axes become queued
 * actions, and how a pool grows and handles a repeated release.
 */
using UnityEngine;
using Xunit;

public class StartTests : SceneTest
{
    [Fact]
    public void AwakeBuildsPoolsWorldPlayerCameraAndAudio()
    {
        Transform dynamicObjects = State.dynamicObjectsParent;
        Assert.Equal("Dynamic Objects", dynamicObjects.gameObject.name);
        Assert.Equal(20, State.projectilePool.free.Count);
        // Passing true includes inactive children, so the inactive pooled items are counted too.
        Assert.All(dynamicObjects.GetComponentsInChildren<ProjectileAspect>(true), item => Assert.False(item.gameObject.activeSelf));
        Assert.All(dynamicObjects.GetComponentsInChildren<EnemyAspect>(true), item => Assert.False(item.gameObject.activeSelf));
        foreach (Pool<EnemyAspect> pool in new[] { State.world.redEnemyPool, State.world.greenEnemyPool, State.world.blueEnemyPool }) {
            Assert.Equal(100, pool.free.Count);
            Assert.All(pool.free, item => Assert.True(item.transform.IsChildOf(dynamicObjects)));
        }

        Assert.Equal("SFX", State.audio.sfxSource.outputAudioMixerGroup.name);
        Assert.Equal("NPC", State.audio.npcSource.outputAudioMixerGroup.name);
        Assert.All(State.audio.backgroundSources, source => Assert.Equal("Music", source.outputAudioMixerGroup.name));
        // At the start only the first background source plays.
        Assert.True(State.audio.backgroundSources[0].isPlaying);
        Assert.False(State.audio.backgroundSources[1].isPlaying);

        Assert.Equal(new[] { 1f, 1f, 1f }, new[] { State.world.r.value, State.world.g.value, State.world.b.value });
        Assert.Equal(bootstrap.cameraAspect.transform, State.camera.reticle.parent);
        Assert.False(bootstrap.cameraShake.enabled);
        Assert.Equal(3, State.player.health);
    }

    [Fact]
    public void UpdateQueuesTheBoundActions()
    {
        Input.PressKey(KeyCode.Mouse0);
        Input.PressKey(KeyCode.Alpha2);
        Input.PressKey(KeyCode.Mouse4);
        Input.SetAxis("Mouse Wheel Down", 1);
        Frames(1);

        // Each key and the held axis add one action in the same frame: Mouse4 maps to
        // MagicColorNext and wheel down to MagicColorPrevious.
        Assert.Equal(new[] { InputAction.Shoot, InputAction.MagicColorGreen, InputAction.MagicColorNext, InputAction.MagicColorPrevious }, State.inputQueue);

        // The axis keeps firing while it is held; the key press does not.
        Frames(1);
        // The queue holds only the latest frame's actions, so the earlier key presses are gone.
        Assert.Equal(new[] { InputAction.MagicColorPrevious }, State.inputQueue);
    }

    [Fact]
    public void PoolGrowsWhenEmptyAndIgnoresASecondRelease()
    {
        Pool<ProjectileAspect> pool = State.projectilePool;
        for (int index = 0; index < 20; index++) {
            pool.GetFree();
        }

        // With all 20 items taken, the next call grows the pool and parents the new item under the
        // dynamic objects.
        ProjectileAspect extra = pool.GetFree();
        Assert.Equal(21, pool.used.Count);
        Assert.True(extra.transform.IsChildOf(State.dynamicObjectsParent));

        // The repeated release is ignored, leaving one free item rather than two.
        pool.Release(extra);
        pool.Release(extra);
        Assert.Single(pool.free);
    }
}
