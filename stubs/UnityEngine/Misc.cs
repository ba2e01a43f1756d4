// Stand-in for the Unity engine: time, input, logging, player prefs, application and render settings,
// WWW, and the attributes scripts put on their classes and fields.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
  public static class Time {
    /// <summary>Game time: the sum of the frames' deltaTime.</summary>
    public static float time => (float) EngineHost.now;
    /// <summary>Scaled: the host's frame seconds × timeScale.</summary>
    public static float deltaTime => EngineHost.frameSeconds * timeScale;
    public static float timeScale = 1;
    public static float fixedDeltaTime = 0.02f;
  }

  public enum KeyCode { UpArrow, DownArrow, Escape }

  public static class Input {
    /// <summary>The keys the host says are down.</summary>
    public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

    /// <summary>The keys the host presses in this frame.</summary>
    internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

    public static bool GetKey(KeyCode key) => keysDown.Contains(key);
    public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
  }

  /// <summary>A text file of the project, as a serialized field holds it.</summary>
  public class TextAsset : Object {
    public readonly string text;

    public TextAsset(string text) => this.text = text;
  }

  public static class Debug {
    public static void Log(object message) => Console.WriteLine(message);
    public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
  }

  /// <summary>Kept in memory; a key read as the other type gives the default.</summary>
  public static class PlayerPrefs {
    internal static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

    public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
    public static void SetInt(string key, int value) => prefs[key] = value;
    public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
    public static void SetString(string key, string value) => prefs[key] = value;
    public static bool HasKey(string key) => prefs.ContainsKey(key);
    public static void DeleteKey(string key) => prefs.Remove(key);
    public static void Save() {}
  }

  /// <summary>Both set by the host; the data folder is made when it is missing, as Unity's always exists.</summary>
  public static class Application {
    public static bool isEditor;
    static string dataPath = Path.Combine(Path.GetTempPath(), "Game");

    public static string persistentDataPath {
      get {
        Directory.CreateDirectory(dataPath);
        return dataPath;
      }
      set => dataPath = value;
    }
  }

  public static class RenderSettings {
    public static float fogDensity;
  }

  /// <summary>Starts an HTTP GET right away, on a background task.</summary>
  public class WWW {
    static readonly HttpClient http = new HttpClient();
    readonly Task request;

    public readonly string url;
    public string text { get; private set; }
    /// <summary>Null on success; the status or the exception message otherwise.</summary>
    public string error { get; private set; }
    public bool isDone => request.IsCompleted;

    public WWW(string url) {
      this.url = url;
      request = Task.Run(async () => {
        try {
          using var response = await http.GetAsync(url);
          text = await response.Content.ReadAsStringAsync();
          if (!response.IsSuccessStatusCode) error = $"{(int) response.StatusCode} {response.ReasonPhrase}";
        }
        catch (Exception e) {
          error = e.Message;
        }
      });
    }
  }

  public sealed class SerializeField : Attribute {}

  public sealed class RequireComponent : Attribute {
    public RequireComponent(Type type) {}
  }

  public sealed class AddComponentMenu : Attribute {
    public AddComponentMenu(string menuName) {}
  }

  public sealed class CreateAssetMenu : Attribute {
    public string menuName, fileName;
  }
}

namespace UnityEngine.Serialization {
  public sealed class FormerlySerializedAs : Attribute {
    public FormerlySerializedAs(string oldName) {}
  }
}
