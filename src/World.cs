/*
 * Advances the level each fixed step: recharges the red, green and blue color values, moves every
 * active enemy wave along a sine path, and turns a player's entry into a spawn trigger into new
 * waves drawn from one enemy pool per color. A wave flies from its start toward where the player
 * stood at that moment, and restarts from its last enemy once it has left the view and keeps
 * moving away. DamageEnemy applies hits, returns dead enemies to their pool and drops emptied
 * waves. Wave and enemy entries are copied into locals and stored back after changes.
 */
using System.Collections.Generic;
using UnityEngine;

public static class World
{
    public static void Initialize(ref WorldState state,
                                  Transform spawnTriggerRoot,
                                  GeneralData generalData,
                                  Transform dynamicObjectsParent,
                                  TriggerZone levelEndTrigger)
    {
        // Colors start full, and a lastUsedTime of float.MinValue puts the recharge delay already
        // in the past.
        InitializeColor(ref state.r);
        InitializeColor(ref state.g);
        InitializeColor(ref state.b);

        state.spawnTriggers = spawnTriggerRoot.GetComponentsInChildren<SpawnTrigger>(true);

        state.levelEndTrigger = levelEndTrigger;

        state.redEnemyPool = InitializeEnemyPool(generalData.redEnemyPrefab, dynamicObjectsParent);
        state.greenEnemyPool = InitializeEnemyPool(generalData.greenEnemyPrefab, dynamicObjectsParent);
        state.blueEnemyPool = InitializeEnemyPool(generalData.blueEnemyPrefab, dynamicObjectsParent);

        state.activeEnemyWaves = new List<WaveState>(6);
    }

    public static void InitializeColor(ref ColorState color)
    {
        color.value = 1;
        color.lastUsedTime = float.MinValue;
    }

    static Pool<EnemyAspect> InitializeEnemyPool(EnemyAspect enemyPrefab, Transform dynamicObjectsParent)
    {
        Pool<EnemyAspect> pool = new Pool<EnemyAspect>();
        pool.Initialize(100, enemyPrefab, dynamicObjectsParent);

        return pool;
    }

    public static void FixedUpdate(ref WorldState state, ref GameState gameState)
    {
        UpdateColor(ref state.r, gameState.generalData);
        UpdateColor(ref state.g, gameState.generalData);
        UpdateColor(ref state.b, gameState.generalData);

        for (int waveIndex = 0; waveIndex < state.activeEnemyWaves.Count; waveIndex++) {
            WaveState wave = state.activeEnemyWaves[waveIndex];

            WaveData settings = GetWaveSettings(wave.magicColor, gameState.generalData);

            float waveAmplitude = settings.waveAmplitude;
            float waveFrequency = settings.waveFrequency;
            float translationSpeed = settings.translationSpeed;

            Vector2 tangent = new Vector2(-wave.moveDirection.y, wave.moveDirection.x);

            // Index 0 has phase 0 and leads the wave; the last index has the most negative phase
            // and trails it.
            WaveEnemyState leftmost = wave.enemies[0];
            WaveEnemyState rightmost = wave.enemies[wave.enemies.Count - 1];

            Camera mainCamera = gameState.camera.aspect.camera;

            Vector2 leftmostViewportPosition = mainCamera.WorldToViewportPoint(leftmost.aspect.rigidbody.position);
            Vector2 leftmostViewportOffset = leftmostViewportPosition - new Vector2(0.5f, 0.5f);

            Vector2 rightmostViewportPosition = mainCamera.WorldToViewportPoint(rightmost.aspect.rigidbody.position);
            Vector2 rightmostViewportOffset = rightmostViewportPosition - new Vector2(0.5f, 0.5f);

            float distancesqr = rightmostViewportOffset.sqrMagnitude;

            // Restart when the trailing enemy has emerged, both end enemies are at least 0.75
            // viewport units from the centre (0.75 squared is 0.5625), and the trailing one moved
            // farther out since the last step.
            if (rightmost.aspect.gameObject.activeSelf &&
                leftmostViewportOffset.sqrMagnitude >= 0.5625f &&
                rightmostViewportOffset.sqrMagnitude >= 0.5625f &&
                distancesqr > wave.lastOffscreenSqrDistance) {

                // With elapsed time reset to 0, enemy i's forward offset equals its phase, so all
                // but the first go inactive and re-emerge one by one from here.
                wave.startPosition = mainCamera.ViewportToWorldPoint(rightmostViewportPosition);
                wave.spawnTime = Time.fixedTime;
                wave.moveDirection = (gameState.player.aspect.rigidbody.position - wave.startPosition).normalized;

                // Higher sortingOrder draws on top; in either direction this rule gives the enemy
                // lower on screen the higher order.
                if (wave.moveDirection.y >= 0) {
                    for (int index = 0; index < wave.enemies.Count; index++) {
                        wave.enemies[index].aspect.renderer.sortingOrder = index;
                    }
                } else {
                    for (int index = 0; index < wave.enemies.Count; index++) {
                        wave.enemies[index].aspect.renderer.sortingOrder = wave.enemies.Count - index - 1;
                    }
                }
            }

            // Stored every step, so the test above always compares against the previous step.
            wave.lastOffscreenSqrDistance = distancesqr;

            float elapsedTime = Time.fixedTime - wave.spawnTime;

            for (int index = 0; index < wave.enemies.Count; index++) {
                WaveEnemyState enemy = wave.enemies[index];

                // Example: speed 2 and phase -1.571 give an offset of 0 after 0.785 s; before that
                // the enemy stays inactive at a point behind the start.
                float forwardOffset = translationSpeed * elapsedTime + enemy.phase;

                Vector2 forwardMove = forwardOffset * wave.moveDirection;
                // Sideways sway of amplitude waveAmplitude, with one cycle per 2π / waveFrequency
                // of forward offset.
                Vector2 tangentMove = waveAmplitude * Mathf.Sin(forwardOffset * waveFrequency) * tangent;

                enemy.aspect.gameObject.SetActive(forwardOffset >= 0);
                enemy.aspect.rigidbody.MovePosition(wave.startPosition + forwardMove + tangentMove);

                wave.enemies[index] = enemy;
            }

            state.activeEnemyWaves[waveIndex] = wave;
        }

        for (int triggerIndex = 0; triggerIndex < state.spawnTriggers.Length; triggerIndex++) {
            SpawnTrigger trigger = state.spawnTriggers[triggerIndex];

            for (int eventIndex = 0; eventIndex < trigger.triggerEvents.Count; eventIndex++) {
                // IsChildOf also holds for the player's own transform, so both the player and
                // anything below it count.
                if (trigger.triggerEvents[eventIndex].transform.IsChildOf(gameState.player.aspect.transform)) {
                    // Disabling the box stops further enter events, so the trigger fires once
                    // unless the debug flag keeps it live.
                    if (!gameState.debugData.infiniteSpawning) {
                        trigger.triggerBox.enabled = false;
                    }

                    for (int entryIndex = 0; entryIndex < trigger.spawnEntries.Length; entryIndex++) {
                        SpawnEntry entry = trigger.spawnEntries[entryIndex];

                        Pool<EnemyAspect> enemyPool = GetEnemyPool(ref state, entry.magicColor);
                        WaveData settings = GetWaveSettings(entry.magicColor, gameState.generalData);

                        WaveState waveState = new WaveState();
                        waveState.enemies = new List<WaveEnemyState>(entry.enemyCount);
                        waveState.magicColor = entry.magicColor;
                        waveState.spawnTime = Time.fixedTime;
                        // The wave heads from the spawn point toward where the player stands at
                        // this moment, not toward later positions.
                        waveState.startPosition = entry.location.transform.position;
                        waveState.moveDirection = gameState.player.aspect.rigidbody.position - waveState.startPosition;

                        waveState.moveDirection.Normalize();

                        float phase = 0;
                        // Neighbours are 2π / enemyDensity apart in forward offset. Example:
                        // density 4 gives about 1.571, so with waveFrequency 1 four enemies fit in
                        // one sway cycle.
                        float phaseSeparation = Mathf.PI * 2 / settings.enemyDensity;

                        for (int enemyIndex = 0; enemyIndex < entry.enemyCount; enemyIndex++) {
                            WaveEnemyState enemyState = new WaveEnemyState();
                            enemyState.aspect = enemyPool.GetFree();

                            if (enemyState.aspect == null) break;

                            if (waveState.moveDirection.y >= 0) {
                                enemyState.aspect.renderer.sortingOrder = enemyIndex;
                            } else {
                                enemyState.aspect.renderer.sortingOrder = entry.enemyCount - enemyIndex - 1;
                            }

                            enemyState.phase = phase;
                            enemyState.health = settings.enemyHealth;

                            waveState.enemies.Add(enemyState);

                            phase -= phaseSeparation;
                        }

                        state.activeEnemyWaves.Add(waveState);
                    }

                    // One player contact spawns the entries once; further events in this step are
                    // skipped.
                    break;
                }
            }

            // Cleared each step whether or not the player was among the colliders, so old entries
            // never fire later.
            trigger.triggerEvents.Clear();
        }
    }

    public static void UpdateColor(ref ColorState color, GeneralData generalData)
    {
        // Recharge waits for a delay after lastUsedTime: colorRechargeDelayEmpty when the value is
        // exactly 0, otherwise colorRechargeDelayNonEmpty.
        float time = color.lastUsedTime;

        if (color.value == 0.0f) {
            time += generalData.colorRechargeDelayEmpty;
        } else {
            time += generalData.colorRechargeDelayNonEmpty;
        }

        if (Time.fixedTime > time) {
            // Each step adds fixedDeltaTime / colorRechargeDuration, capped at 1. Example: a 2 s
            // duration with 0.02 s steps adds 0.01, so an empty color refills in 100 steps.
            color.value = Mathf.Clamp01(color.value + Time.fixedDeltaTime / generalData.colorRechargeDuration);
        }
    }

    public static WaveData GetWaveSettings(MagicColor magicColor, GeneralData generalData)
    {
        switch (magicColor) {
            case MagicColor.Red:
                return generalData.redWaveSettings;
            case MagicColor.Green:
                return generalData.greenWaveSettings;
            case MagicColor.Blue:
                return generalData.blueWaveSettings;
        }

        return new WaveData { };
    }

    public static Pool<EnemyAspect> GetEnemyPool(ref WorldState state, MagicColor magicColor)
    {
        switch (magicColor) {
            case MagicColor.Red:
                return state.redEnemyPool;
            case MagicColor.Green:
                return state.greenEnemyPool;
            case MagicColor.Blue:
                return state.blueEnemyPool;
        }

        return null;
    }

    /// <summary>
    /// Searches all waves for this aspect. Returns the damage actually applied, or 0 when the
    /// aspect is in no active wave.
    /// </summary>
    public static float DamageEnemy(ref WorldState state, EnemyAspect aspect, float damage, MagicColor magicColor)
    {
        for (int waveIndex = 0; waveIndex < state.activeEnemyWaves.Count; waveIndex++) {
            WaveState wave = state.activeEnemyWaves[waveIndex];

            for (int enemyIndex = 0; enemyIndex < wave.enemies.Count; enemyIndex++) {
                WaveEnemyState enemy = wave.enemies[enemyIndex];

                if (enemy.aspect == aspect) {
                    // A hit of the wave's own color deals a quarter: 10 damage becomes 2.5.
                    if (wave.magicColor == magicColor) {
                        damage *= 0.25f;
                    }

                    enemy.health -= damage;

                    if (enemy.health <= 0) {
                        Pool<EnemyAspect> pool = GetEnemyPool(ref state, wave.magicColor);
                        // Release resets the enemy, which deactivates it, and puts it back in the
                        // free list.
                        pool.Release(enemy.aspect);

                        wave.enemies.RemoveAt(enemyIndex);

                        // Dropping the emptied wave matters because FixedUpdate reads the first
                        // and last enemy of every wave.
                        if (wave.enemies.Count == 0) {
                            state.activeEnemyWaves.RemoveAt(waveIndex);
                        }

                        return damage;
                    } else {
                        // Surviving enemies are stored back, and the wave with them, so the lower
                        // health persists.
                        wave.enemies[enemyIndex] = enemy;
                        state.activeEnemyWaves[waveIndex] = wave;

                        return damage;
                    }
                }
            }
        }

        return 0.0f;
    }
}
