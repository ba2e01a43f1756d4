using System.Collections.Generic;
using com.beltelor.LORVARELLib.Configuration;
using com.beltelor.LORVARELLib.Formats.MiniJSON;
using com.beltelor.LORVARELLib.Functional;

namespace com.beltelor.LORVARELGame.Configuration {
  /// <summary>The version of the fetched config, one cache file each.</summary>
  public struct CfgVer {
    public readonly int value;
    public CfgVer(int value) { this.value = value; }
  }

  /// <summary>A fetched config's JSON text and where it came from.</summary>
  public struct ConfigJsonWithSource {
    public readonly string source, json;

    public ConfigJsonWithSource(string source, string json) {
      this.source = source;
      this.json = json;
    }

    /// <summary>A JSON object that <see cref="deserialize"/> reads back.</summary>
    public string serialize => Json.Serialize(new Dictionary<string, object> {{"source", source}, {"json", json}});

    public static Try<ConfigJsonWithSource> deserialize(string s) => F.doTry(() => {
      var cfg = Config.parseJson(s);
      return new ConfigJsonWithSource(cfg.getString("source"), cfg.getString("json"));
    });
  }
}
