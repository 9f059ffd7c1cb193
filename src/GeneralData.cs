/*
 * Tuning asset read through GameState.generalData; the systems pick fields from it by color and
 * purpose.
 */
using UnityEngine;
using UnityEngine.Audio;

[CreateAssetMenu(menuName = "Data Container/General Data", fileName = "General Data")]
public class GeneralData : ScriptableObject
{
    [Header("Player Settings")]
    public Sprite targetingReticle;
    public float playerMoveSpeed;
    public float playerHealth;
    public ProjectileAspect projectilePrefab;
    public float projectileSpeed;
    public int projectilesPerColor;

    [Header("Color Settings")]
    public float colorRechargeDelayNonEmpty;
    public float colorRechargeDelayEmpty;
    /// <summary>
    /// Seconds for a full 0 to 1 recharge.
    /// </summary>
    public float colorRechargeDuration;

    [Header("Wave Settings")]
    public WaveData redWaveSettings;
    public WaveData greenWaveSettings;
    public WaveData blueWaveSettings;

    [Header("Enemy Prefabs")]
    public EnemyAspect redEnemyPrefab;
    public EnemyAspect greenEnemyPrefab;
    public EnemyAspect blueEnemyPrefab;

    [Header("Audio Clips")]
    public AudioMixer audioMixer;
    public AudioClip[] backgroundClips;
    public AudioClip projectileHit;
    public AudioClip projectileWhiff;
    public AudioClip projectileShootRed;
    public AudioClip projectileShootGreen;
    public AudioClip projectileShootBlue;
    public AudioClip enemyAmbientRed;
    public AudioClip enemyAmbientGreen;
    public AudioClip enemySpawnBlue;
    public AudioClip gameWin;
    public AudioClip gameLose;
    public AudioClip playerHit;
}
