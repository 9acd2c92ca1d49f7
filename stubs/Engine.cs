// Stand-in for the Unity engine: time, application settings, logging, PlayerPrefs, the device,
// assets and the audio and animator components. No sound is output and nothing is rendered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float unscaledDeltaTime;
        /// <summary>
        /// Advances only by the steps the frame loop runs, unlike Unity, where it follows the wall
        /// clock.
        /// </summary>
        public static float realtimeSinceStartup;

        public static float deltaTime
        {
            get { return unscaledDeltaTime * timeScale; }
        }
    }

    public static class Application
    {
        /// <summary>
        /// Fixed to the working directory here; Unity gives a per-platform data folder.
        /// </summary>
        public static string persistentDataPath = ".";
        public static bool isEditor;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine(exception);
        }
    }

    /// <summary>
    /// Kept in a file under Application.persistentDataPath.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedPath;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (loadedPath != FilePath)
                {
                    loadedPath = FilePath;
                    values = File.Exists(FilePath)
                        ? File.ReadAllLines(FilePath).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1])
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out string value) ? int.Parse(value) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value.ToString();
        }

        /// <summary>
        /// Only this call writes the file; unlike Unity, nothing is saved on quit.
        /// </summary>
        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    /// <summary>
    /// The device: a vibration is only counted.
    /// </summary>
    public static class Handheld
    {
        public static int vibrations;

        public static void Vibrate()
        {
            vibrations++;
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Runs no Awake or OnEnable on the new instance, unlike Unity.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return Activator.CreateInstance<T>();
        }
    }

    public class Sprite : Object
    {
    }

    public class Texture2D : Object
    {
    }

    public class AudioClip : Object
    {
        public float length;
    }

    /// <summary>
    /// Plays in time only: it is playing from Play until its clip's length has passed, or until
    /// Stop when it loops.
    /// </summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        float startedAt = -1;

        public bool isPlaying
        {
            get { return startedAt >= 0 && (loop || time < clip.length); }
        }

        /// <summary>
        /// Seconds since Play, never wrapping on a loop and ignoring pitch, unlike Unity's playback
        /// position in the clip.
        /// </summary>
        public float time
        {
            get { return startedAt >= 0 ? Time.realtimeSinceStartup - startedAt : 0; }
        }

        public void Play()
        {
            startedAt = Time.realtimeSinceStartup;
        }

        public void Stop()
        {
            startedAt = -1;
        }
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public void SetTrigger(string name)
        {
            parameters[name] = true;
        }

        public bool GetBool(string name)
        {
            return parameters.TryGetValue(name, out bool value) && value;
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspectorAttribute : Attribute
    {
    }
}
