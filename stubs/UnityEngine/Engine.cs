// Stand-in for Unity (UnityEngine): the built-in components, resources, log and attributes that the
// game uses. Nothing is drawn, and a played clip is written to the log in place of the speakers.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Resources
    {
        // A TextAsset from Resources/PATH.txt beside the program; null when absent, and for other types (no prefabs or art ship).
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return typeof(T) == typeof(TextAsset) && File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = path } as T : null;
        }

        public static void UnloadAsset(Object asset) => asset.destroyed = true;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;
        public string text { get; }
    }

    public sealed class SerializeField : Attribute { }

    public enum RuntimeInitializeLoadType { AfterSceneLoad, BeforeSceneLoad }

    public sealed class RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType = RuntimeInitializeLoadType.AfterSceneLoad) : Attribute
    {
        public readonly RuntimeInitializeLoadType loadType = loadType;
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public class Camera : Behaviour { }

    public sealed class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool blocksRaycasts = true, interactable = true;
        internal override string Describe() => " group alpha=" + Host.Format(alpha);
    }

    // Plays for duration seconds after Play.
    public sealed class ParticleSystem : Component
    {
        public float duration = 1;
        float end = -1;
        public bool isPlaying => Time.time < end;
        public void Play() => end = Time.time + duration;
        internal override string Describe() => isPlaying ? " playing" : "";
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip, float volumeScale) => Debug.Log("[speakers] " + clip.name + " at volume " + Host.Format(volumeScale));
    }
}
