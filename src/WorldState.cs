/*
 * Declares the world's data: a meter per colour, the spawn and level-end triggers, an enemy pool
 * per colour and the live waves, plus the serialized WaveData and SpawnEntry that the host scene
 * fills. Player's modulo-3 colour cycling relies on MagicColor's order of Red, Green, Blue.
 */
using System.Collections.Generic;
using UnityEngine;

public enum MagicColor
{
    Red,
    Green,
    Blue,
}

public struct WorldState
{
    public ColorState r;
    public ColorState g;
    public ColorState b;

    public SpawnTrigger[] spawnTriggers;
    public TriggerZone levelEndTrigger;

    public Pool<EnemyAspect> redEnemyPool;
    public Pool<EnemyAspect> greenEnemyPool;
    public Pool<EnemyAspect> blueEnemyPool;

    public List<WaveState> activeEnemyWaves;
}

public struct ColorState
{
    /// <summary>
    /// Player.Shoot subtracts a shot's cost here and snaps anything under 0.0001 to exactly 0.
    /// </summary>
    public float value;
    public float lastUsedTime;
}

public struct WaveState
{
    public List<WaveEnemyState> enemies;
    public MagicColor magicColor;
    public float spawnTime;
    public Vector2 startPosition;
    public Vector2 moveDirection;
    public float lastOffscreenSqrDistance;
}

public struct WaveEnemyState
{
    public EnemyAspect aspect;
    public float phase;
    public float health;
}

[System.Serializable]
public struct WaveData
{
    public float waveAmplitude;
    public float waveFrequency;
    public float translationSpeed;
    public float enemyDensity;
    public float enemyHealth;
}

[System.Serializable]
public struct SpawnEntry
{
    public MagicColor magicColor;
    public int enemyCount;
    public SpawnLocation location;
}
