/*
 * Plays background music per zone with cross-fades, and creates SFX and NPC sources routed to
 * mixer groups. Initialize makes one silent looping source per background clip and starts zone 0.
 * Each fixed step, FixedUpdate first advances the fade between the previous and current track,
 * timed from the last zone change. It then checks the colliders buffered by each zone trigger, and
 * a player among them switches the zone through SetAudioZone.
 */
using UnityEngine;
using UnityEngine.Audio;

public static class Audio
{
    private const float TimeToFollowWhenForward = 3.0f;
    private const float TimeToFollowWhenBackward = 2.0f;

    public static void Initialize(ref AudioState state,
                                  GeneralData generalData,
                                  TriggerZone[] backgroundZoneTriggers,
                                  Transform dynamicObjectsParent)
    {
        state.audioMixer = generalData.audioMixer;
        state.backgroundSources = new AudioSource[generalData.backgroundClips.Length];

        state.backgroundZoneTriggers = backgroundZoneTriggers;

        Transform audioParent = new GameObject("Audio Sources").GetComponent<Transform>();
        audioParent.parent = dynamicObjectsParent;

        state.sfxSource = CreateAudioSource("SFX", state.audioMixer, "SFX Source", audioParent);
        state.npcSource = CreateAudioSource("NPC", state.audioMixer, "NPC Source", audioParent);
        // Source i plays clip i and is selected by background zone trigger i.
        for (int i = 0; i < generalData.backgroundClips.Length; i++) {
            state.backgroundSources[i] = CreateAudioSource("Music", state.audioMixer, "Background Source " + i, audioParent);
            state.backgroundSources[i].loop = true;
            state.backgroundSources[i].clip = generalData.backgroundClips[i];
            state.backgroundSources[i].volume = 0;
        }

        // Starting both at -1 lets SetAudioZone(0) go through, and since 0 > -1 the first track
        // fades in over the forward time.
        state.backgroundZoneIndex = -1;
        state.lastBackgroundZoneIndex = -1;
        SetAudioZone(ref state, 0);
    }

    public static AudioSource CreateAudioSource(string mixerGroupName, AudioMixer mixer, string objectName, Transform parent)
    {
        GameObject newObject = new GameObject(objectName);
        Transform newObjectTransform = newObject.GetComponent<Transform>();

        newObjectTransform.parent = parent;

        // The mixer needs a group matching the name; the first match is used, and if there is none
        // the indexing throws.
        AudioMixerGroup mixerGroup = mixer.FindMatchingGroups(mixerGroupName)[0];
        AudioSource source = newObject.AddComponent<AudioSource>();

        source.playOnAwake = false;
        source.outputAudioMixerGroup = mixerGroup;

        return source;
    }
    private static void SetAudioZone(ref AudioState state, int zoneIndex)
    {
        // Re-entering the current zone leaves the track and the fade untouched.
        if (zoneIndex == state.backgroundZoneIndex)  return;

        // A track still fading out from an earlier change is stopped, as it is no longer tracked.
        if (state.lastBackgroundZoneIndex >= 0 && state.lastBackgroundZoneIndex != zoneIndex) {
            state.backgroundSources[state.lastBackgroundZoneIndex].Pause();
        }

        state.zoneChangeTime = Time.fixedTime;
        // The track that was current becomes the one FixedUpdate fades out.
        state.lastBackgroundZoneIndex = state.backgroundZoneIndex;
        state.backgroundZoneIndex = zoneIndex;

        state.backgroundSources[state.backgroundZoneIndex].Play();
    }

    public static void FixedUpdate(ref AudioState state)
    {
        // Fade window: one step past the longer follow time so the last step reaches lerpT of at
        // least 1 and the old track gets paused.
        if (Time.fixedTime <= state.zoneChangeTime + TimeToFollowWhenForward + Time.fixedDeltaTime) {
            float timeToFollow;
            // Moving to a higher zone index fades over 3 s, and moving to a lower one fades over 2
            // s.
            if (state.backgroundZoneIndex > state.lastBackgroundZoneIndex) {
                timeToFollow = TimeToFollowWhenForward;
            } else {
                timeToFollow = TimeToFollowWhenBackward;
            }

            // Example: a change from zone 2 to zone 1 at t = 10 gives lerpT 0.5 at t = 11, with
            // both tracks at half volume, and the old track is paused at t = 12.
            float lerpT = (Time.fixedTime - state.zoneChangeTime) / timeToFollow;

            if (state.lastBackgroundZoneIndex >= 0) {
                AudioSource lastSource = state.backgroundSources[state.lastBackgroundZoneIndex];

                lastSource.volume = 1.0f - lerpT;

                if (lerpT >= 1.0f) {
                    lastSource.Pause();
                }
            }

            state.backgroundSources[state.backgroundZoneIndex].volume = lerpT;
        }

        for (int index = 0; index < state.backgroundZoneTriggers.Length; index++) {
            TriggerZone trigger = state.backgroundZoneTriggers[index];

            if (index < state.backgroundSources.Length) {
                for (int eventIndex = 0; eventIndex < trigger.triggerEvents.Count; eventIndex++) {
                    Collider2D col = trigger.triggerEvents[eventIndex];
                    PlayerAspect player = col.GetComponentInParent<PlayerAspect>();

                    if (player != null) {
                        // When several zones report the player in one step, the highest index is
                        // applied last and stays current.
                        SetAudioZone(ref state, index);
                        break;
                    }
                }
            }

            // Emptying the buffer each step means each entry is acted on only once.
            trigger.triggerEvents.Clear();
        }
    }
}
