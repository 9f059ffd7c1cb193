/*
 * Holds the audio references and the background-zone tracking that GameState carries as its audio
 * part; Player plays effects through sfxSource, and Program's status line reads
 * backgroundZoneIndex.
 */
using UnityEngine;
using UnityEngine.Audio;

public struct AudioState
{
    public AudioMixer audioMixer;
    public AudioSource[] backgroundSources;
    public TriggerZone[] backgroundZoneTriggers;
    public AudioSource sfxSource;
    public AudioSource npcSource;

    public int backgroundZoneIndex;
    public int lastBackgroundZoneIndex;
    public float zoneChangeTime;
}
