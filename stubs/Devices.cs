// Stand-in for the Unity engine, which cannot be had here: camera, sound, particles, lights, lines and animators
// keep their state and log one line of what they would play; PlayerPrefs, Resources and Gizmos.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Orthographic, on a 1280x720 screen.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main => Engine.objects.Where(o => o.CompareTag("MainCamera") && o.activeInHierarchy)
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = orthographicSize / 360f;
            Vector3 eye = transform.position;
            return new Vector3(eye.x + (position.x - 640f) * unit, eye.y + (position.y - 360f) * unit, eye.z + position.z);
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log(name + ": Play " + clip?.name);
        }

        public void Stop()
        {
            isPlaying = false;
            Debug.Log(name + ": Stop");
        }

        public void PlayOneShot(AudioClip clip)
        {
            Debug.Log(name + ": PlayOneShot " + clip?.name);
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log(name + ": Play particles");
        }
    }

    public class Light : Behaviour
    {
    }

    public class LineRenderer : Component
    {
        Vector3[] positions = new Vector3[0];

        public Color startColor, endColor;

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, value);
        }

        public void SetPositions(Vector3[] newPositions)
        {
            Array.Copy(newPositions, positions, Math.Min(newPositions.Length, positions.Length));
        }

        public Vector3 GetPosition(int index) => positions[index];
    }

    /// <summary>
    /// Triggers stay set until reset; a trigger is logged.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public void SetTrigger(string name)
        {
            parameters[name] = 1f;
            Debug.Log(this.name + ": trigger " + name);
        }

        public void ResetTrigger(string name) => parameters[name] = 0f;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public bool GetBool(string name) => GetFloat(name) != 0f;
        public float GetFloat(string name) => parameters.TryGetValue(name, out float value) ? value : 0f;
    }

    /// <summary>
    /// Written through to PlayerPrefs.txt beside the program, so it survives a restart.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        static Dictionary<string, int> Load() => File.Exists(file)
            ? File.ReadAllLines(file).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
            : new Dictionary<string, int>();

        static void Save(Dictionary<string, int> values) => File.WriteAllLines(file, values.Select(pair => pair.Key + "=" + pair.Value));

        public static int GetInt(string key, int defaultValue) => Load().TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> values = Load();
            values[key] = value;
            Save(values);
        }

        public static void DeleteAll() => Save(new Dictionary<string, int>());
    }

    public class Sprite : Object
    {
        public Rect rect { get; internal set; }
    }

    /// <summary>
    /// Loads sprites from Resources/&lt;path&gt;.png beside the program, sized from the PNG header; null when missing.
    /// </summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
            if (typeof(T) != typeof(Sprite) || !File.Exists(file))
            {
                return null;
            }
            byte[] header = new byte[24];
            using (FileStream stream = File.OpenRead(file))
            {
                stream.ReadExactly(header);
            }
            float width = BinaryPrimitives.ReadInt32BigEndian(header.AsSpan(16)), height = BinaryPrimitives.ReadInt32BigEndian(header.AsSpan(20));
            return new Sprite { name = Path.GetFileName(path), rect = new Rect(0f, 0f, width, height) } as T;
        }
    }

    /// <summary>
    /// Editor drawing: nothing is drawn here.
    /// </summary>
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawRay(Vector3 from, Vector3 direction)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }
}
