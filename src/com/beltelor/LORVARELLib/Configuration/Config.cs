using System;
using System.Collections.Generic;
using System.Linq;
using com.beltelor.LORVARELLib.Functional;

namespace com.beltelor.LORVARELLib.Configuration {
  /// <summary>
  /// Typed reads from a config tree. A dotted key such as "start-screen.more-games-enabled" walks
  /// sub-configs; a missing key or a value of another type throws, naming the key.
  /// </summary>
  public interface IConfig {
    IConfig getSubConfig(string key);
    IEnumerable<IConfig> getSubConfigList(string key);
    string getString(string key);
    int getInt(string key);
    uint getUInt(string key);
    float getFloat(string key);
    bool getBool(string key);
    IEnumerable<A> getList<A>(string key, Config.Parser<A> parser);
  }

  /// <summary>
  /// A config over a parsed JSON tree: objects are Dictionary&lt;string, object&gt;, arrays
  /// List&lt;object&gt;, numbers long or double. Errors name the key from the root.
  /// </summary>
  public class Config : IConfig {
    /// <summary>None when the value is not an A.</summary>
    public delegate Option<A> Parser<A>(object o);

    public static Option<string> stringParser(object o) => F.opt(o as string);

    readonly Dictionary<string, object> root;
    readonly string scope;

    public Config(Dictionary<string, object> root, string scope = "") {
      this.root = root;
      this.scope = scope;
    }

    string path(string key) => scope == "" ? key : scope + "." + key;

    A parse<A>(string key, object o, Parser<A> parser) {
      foreach (var a in parser(o)) return a;
      throw new InvalidCastException($"Config '{path(key)}' is no {typeof(A).Name}: {o}");
    }

    A get<A>(string key, Parser<A> parser) {
      object o = root;
      foreach (var part in key.Split('.'))
        o = o is Dictionary<string, object> d && d.TryGetValue(part, out var v)
          ? v : throw new KeyNotFoundException($"Config '{path(key)}' is missing");
      return parse(key, o, parser);
    }

    public IConfig getSubConfig(string key) =>
      new Config(get(key, o => F.opt(o as Dictionary<string, object>)), path(key));
    public IEnumerable<IConfig> getSubConfigList(string key) =>
      getList(key, o => F.opt(o as Dictionary<string, object>))
        .Select((d, i) => (IConfig) new Config(d, $"{path(key)}[{i}]")).ToList();
    public string getString(string key) => get(key, stringParser);
    public int getInt(string key) =>
      get(key, o => o is long l && l >= int.MinValue && l <= int.MaxValue ? F.some((int) l) : F.none<int>());
    public uint getUInt(string key) =>
      get(key, o => o is long l && l >= 0 && l <= uint.MaxValue ? F.some((uint) l) : F.none<uint>());
    public float getFloat(string key) =>
      get(key, o => o is long l ? F.some((float) l) : o is double d ? F.some((float) d) : F.none<float>());
    public bool getBool(string key) => get(key, o => o is bool b ? F.some(b) : F.none<bool>());
    public IEnumerable<A> getList<A>(string key, Parser<A> parser) =>
      get(key, o => F.opt(o as List<object>)).Select(o => parse(key, o, parser)).ToList();
  }
}

// GameConfigBase imports it; nothing in it is used here.
namespace com.beltelor.LORVARELLib.Configuration.Yaml {}
