using System.IO;
using com.beltelor.LORVARELLib.Functional;
using UnityEngine;

namespace com.beltelor.LORVARELLib.Filesystem {
  /// <summary>Text files under the engine's <see cref="Application.persistentDataPath"/>.</summary>
  public static class PersistentDataCache {
    public static PathStr fullPath(string name) => new PathStr(Application.persistentDataPath) / name;

    public static Try<Unit> storeString(PathStr path, string data) =>
      F.doTry(() => { File.WriteAllText(path, data); return F.unit; });

    /// <summary>None when there is no such file.</summary>
    public static Option<Try<string>> readString(PathStr path) =>
      File.Exists(path) ? F.some(F.doTry(() => File.ReadAllText(path))) : F.none<Try<string>>();
  }
}
