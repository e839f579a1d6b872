// Stand-in for Unity's built-in components and services that src/ calls: Animator, Animation,
// ParticleSystem, Light, Camera, RenderSettings, Material, MeshRenderer, Sprite, Canvas, Debug,
// Application, PlayerPrefs (a JSON file beside the program, written on Save and, as Unity does on
// quit, when the program ends) and JsonUtility (handed on to Newtonsoft.Json). There is no renderer
// or sound. Written from src/'s calls; not Unity.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly List<string> triggers = new List<string>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool b) && b;
        public void SetTrigger(string name) => triggers.Add(name);
        /// <summary>For the host: whether a trigger was set since the last call, which clears it.</summary>
        public bool Fired(string name) => triggers.Remove(name);
    }

    public class Animation : Behaviour
    {
        public string clip = "";
        public string playing;
        public void Play() => playing = clip;
        public void Play(string name) => playing = name;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        internal float rate;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public EmissionModule emission => new EmissionModule { system = this };

        public struct EmissionModule
        {
            internal ParticleSystem system;
            public MinMaxCurve rateOverTime
            {
                get => system.rate;
                set => system.rate = value.constant;
            }
        }

        public struct MinMaxCurve
        {
            public float constant;
            public static implicit operator MinMaxCurve(float f) => new MinMaxCurve { constant = f };
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
        public static Camera main => Engine.SceneComponents().OfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static float fogStartDistance, fogEndDistance;
        public static Color fogColor;
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class Sprite : Object
    {
    }

    public class Canvas : Behaviour
    {
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
        /// <summary>
        /// Draws nothing here, unlike Unity, which shows the ray in the Scene view for duration
        /// seconds.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public enum SystemLanguage { English, Russian }

    public static class Application
    {
        public static int targetFrameRate;
        /// <summary>
        /// Every culture but Russian gives English here; Unity reports many more languages.
        /// </summary>
        public static SystemLanguage systemLanguage =>
            CultureInfo.CurrentCulture.TwoLetterISOLanguageName == "ru" ? SystemLanguage.Russian : SystemLanguage.English;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        /// <summary>
        /// Only prints the URL, unlike Unity, which opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) => Console.Out.WriteLine("OpenURL " + url);
    }

    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        static Dictionary<string, object> prefs;

        static PlayerPrefs() => AppDomain.CurrentDomain.ProcessExit += (sender, e) => Save();

        static Dictionary<string, object> Prefs => prefs ??= File.Exists(file)
            ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file))
            : new Dictionary<string, object>();

        public static string GetString(string key) => Prefs.TryGetValue(key, out object v) && v is string s ? s : "";
        public static void SetString(string key, string value) => Prefs[key] = value;
        public static int GetInt(string key) => Prefs.TryGetValue(key, out object v) && v is long or int ? Convert.ToInt32(v) : 0;
        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static void DeleteAll() => Prefs.Clear();
        public static void Save() => File.WriteAllText(file, JsonConvert.SerializeObject(Prefs));
    }

    public static class JsonUtility
    {
        // Public fields only, enums as numbers; a class without a parameterless constructor is
        // made empty and then has every field read.
        class Fields : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type) =>
                type.GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => !f.IsNotSerialized).Cast<MemberInfo>().ToList();

            protected override JsonObjectContract CreateObjectContract(Type type)
            {
                JsonObjectContract c = base.CreateObjectContract(type);
                if (!type.IsValueType && type.GetConstructor(Type.EmptyTypes) == null)
                {
                    c.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(type);
                    c.DefaultCreatorNonPublic = false;
                }
                return c;
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new Fields() };

        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, settings);
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);
    }
}
