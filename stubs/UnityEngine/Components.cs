// Stand-in for the Unity engine's physics, camera, sprite and audio components; not Unity, only what the
// game and host call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 position => transform.position;

        // Moves the transform at once.
        public void MovePosition(Vector2 position)
        {
            transform.position = position;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    // Orthographic, looking at its transform's position.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        /// <summary>
        /// These are settable here so the host can fix the view shape; in Unity, pixelWidth and
        /// pixelHeight are read-only and come from the screen.
        /// </summary>
        public int pixelWidth;
        public int pixelHeight;

        Vector2 ViewSize => new Vector2(2 * orthographicSize * pixelWidth / pixelHeight, 2 * orthographicSize);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, 0));
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x - 0.5f) * ViewSize.x, centre.y + (position.y - 0.5f) * ViewSize.y, 0);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
            // z is always 0 here, whereas Unity gives the distance in front of the camera; Player
            // reads only x and y.
            return new Vector3((position.x - centre.x) / ViewSize.x + 0.5f, (position.y - centre.y) / ViewSize.y + 0.5f, 0);
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public int sortingOrder;
    }

    public static class Shader
    {
        internal static readonly Dictionary<string, float> globals = new Dictionary<string, float>();

        public static void SetGlobalFloat(string name, float value) => globals[name] = value;

        public static float GetGlobalFloat(string name) => globals.GetValueOrDefault(name);
    }

    public class AudioClip : Object
    {
    }

    // The speaker prints each clip that starts.
    public class AudioSource : Behaviour
    {
        public bool playOnAwake = true;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        public bool loop;
        public AudioClip clip;

        float level = 1;

        public float volume {
            get => level;
            set => level = Mathf.Clamp01(value);
        }

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("sound: " + gameObject.name + " " + clip.name);
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            Console.WriteLine("sound: " + gameObject.name + " " + oneShot.name);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly List<AudioMixerGroup> groups = new List<AudioMixerGroup>();

        public AudioMixer(params string[] groupNames)
        {
            foreach (string groupName in groupNames) {
                groups.Add(new AudioMixerGroup { name = groupName });
            }
        }

        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            return groups.FindAll(group => group.name == subPath).ToArray();
        }
    }

    public class AudioMixerGroup : Object
    {
    }
}
