/*
 * Loads, saves and checks the app parts that live as subdirectories of a parts folder, each
 * described by a JSON info file. AppParts.read walks the folder, parses each info file and passes
 * the dictionary to AppPartReader, which pulls out the keys and builds an immutable AppPart value,
 * and then sorts the results by name. The list feeds resolveDependencies, which grows a set of
 * chosen parts until their dependencies are all in it, and checkForConflicts and filterOrphans,
 * which match parts by name. write goes the other way and rewrites each part's info file from the
 * part's fields.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Filesystem;
using com.beltelor.LORVARELLib.Formats.MiniJSON;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Logger;

namespace com.beltelor.LORVARELGame.BuildTools {
  /// <summary>
  /// One part as read from its info file; its name string is the key that dependency lists,
  /// conflict lists and the define symbol all refer to.
  /// </summary>
  public struct AppPart : IEquatable<AppPart> {
    public readonly string name;
    public readonly Kind kind;
    public readonly PathStr infoFilePath;
    public readonly ReadOnlyCollection<string> dependencyNames;
    public readonly ImmutableArray<string> conflictsWith;
    /// <summary>
    /// Holds the part's android subdirectory only when that directory existed at read time;
    /// toJsonDict does not write it back.
    /// </summary>
    public readonly Option<PathStr> androidNative;

    public AppPart(
      string name, Kind kind, PathStr infoFilePath, ReadOnlyCollection<string> dependencyNames,
      ImmutableArray<string> conflictsWith, Option<PathStr> androidNative
    ) {
      this.name = name;
      this.kind = kind;
      this.infoFilePath = infoFilePath;
      this.dependencyNames = dependencyNames;
      this.androidNative = androidNative;
      this.conflictsWith = conflictsWith;
    }

    public bool Equals(AppPart other) {
      return 
        string.Equals(name, other.name) && kind == other.kind && 
        infoFilePath.Equals(other.infoFilePath) && 
        Equals(dependencyNames, other.dependencyNames) &&
        conflictsWith.Equals(other.conflictsWith) &&
        androidNative.Equals(other.androidNative);
    }

    public override bool Equals(object obj) {
      if (ReferenceEquals(null, obj)) return false;
      return obj is AppPart && Equals((AppPart) obj);
    }

    /// <summary>
    /// Combines every field that Equals compares with multiply-and-xor by 397; unchecked lets the
    /// multiplications wrap on overflow instead of throwing.
    /// </summary>
    public override int GetHashCode() {
      unchecked {
        var hashCode = (name != null ? name.GetHashCode() : 0);
        hashCode = (hashCode*397) ^ (int) kind;
        hashCode = (hashCode*397) ^ infoFilePath.GetHashCode();
        hashCode = (hashCode*397) ^ (dependencyNames != null ? dependencyNames.GetHashCode() : 0);
        hashCode = (hashCode*397) ^ conflictsWith.GetHashCode();
        hashCode = (hashCode*397) ^ androidNative.GetHashCode();
        return hashCode;
      }
    }

    public static bool operator ==(AppPart left, AppPart right) {
      return left.Equals(right);
    }

    public static bool operator !=(AppPart left, AppPart right) {
      return !left.Equals(right);
    }

    public override string ToString() =>
      $"{nameof(AppPart)}[" +
      $"{nameof(name)}: {name}, " +
      $"{nameof(kind)}: {kind}, " +
      $"{nameof(infoFilePath)}: {infoFilePath}, " +
      $"{nameof(dependencyNames)}: [{dependencyNames.mkString(", ")}], " +
      $"{nameof(conflictsWith)}: [{((IList<string>) conflictsWith).mkString(", ")}], " +
      $"{nameof(androidNative)}: {androidNative}" +
      "]";

    /// <summary>
    /// Compile symbol for the part, e.g. name "audio" gives "PART_AUDIO".
    /// </summary>
    public string define { get { return $"PART_{name.ToUpper()}"; } }

    /// <summary>
    /// Returns the parts of allParts that are named as direct dependencies, in allParts order;
    /// names with no matching part are dropped, and dependencies of dependencies are not followed.
    /// this is copied to a local because a lambda inside a struct cannot capture this.
    /// </summary>
    public IEnumerable<AppPart> filterDependencies(IEnumerable<AppPart> allParts) 
    { var self = this; return allParts.Where(p => self.dependencyNames.Contains(p.name)); }

    public static AppPart read(
      PathStr partDir, PathStr infoFilePath, Dictionary<string, object> json, bool strictMode
    ) 
    { return new AppPartReader(partDir, infoFilePath, json, strictMode).read(); }

    public enum Kind {
      Required, Library, Standalone
    }

    public static Kind readKind(string name) {
      switch (name) {
        case "required": return Kind.Required;
        case "library": return Kind.Library;
        case "standalone": return Kind.Standalone;
        default:
          throw new ArgumentOutOfRangeException(JKEY_NAME, name, "Unknown value");
      }
    }

    public const string JKEY_NAME = "name";
    public const string JKEY_KIND = "kind";
    public const string JKEY_DEPS = "dependencies";
    public const string JKEY_CONFLICTS = "conflicts";

    /// <summary>
    /// Writes only name, kind, dependencies and conflicts; kind is lowercased so readKind can read
    /// it back, e.g. Kind.Standalone becomes "standalone".
    /// </summary>
    public Dictionary<string, object> toJsonDict() =>
      new Dictionary<string, object> {
        {JKEY_NAME, name},
        {JKEY_KIND, kind.ToString().ToLower()},
        {JKEY_DEPS, dependencyNames.ToList()},
        {JKEY_CONFLICTS, conflictsWith.ToList()}
      };

    public string toJson() => Json.Serialize(toJsonDict());
  }

  /// <summary>
  /// Groups the inputs for reading one part, so that readKey can put the info file path into every
  /// error.
  /// </summary>
  struct AppPartReader {
    readonly PathStr partDir;
    readonly PathStr infoFilePath;
    readonly Dictionary<string, object> json;
    readonly bool strictMode;

    public AppPartReader(
      PathStr partDir, PathStr infoFilePath, Dictionary<string, object> json, bool strictMode
    ) {
      this.partDir = partDir;
      this.infoFilePath = infoFilePath;
      this.json = json;
      this.strictMode = strictMode;
    }

    /// <summary>
    /// dependencies and conflicts become empty lists when missing and strictMode is off, and each
    /// element is cast to string; kind and name get no default, so every mode requires them.
    /// </summary>
    public AppPart read() {
      var deps = 
        readKey<List<object>>(
          AppPart.JKEY_DEPS, () => F.emptyList<object>()
        ).Select(o => o.cast().to<string>()).ToList().AsReadOnly();
      var conflicts = 
        readKey<List<object>>(
          AppPart.JKEY_CONFLICTS, () => F.emptyList<object>()
        ).Select(o => o.cast().to<string>()).ToImmutableArray();
      // Some only when the part directory has an android subdirectory on disk.
      Option<PathStr> androidNative = 
        (partDir / "android").mapVal(anDir => Directory.Exists(anDir).opt(anDir));
      
      var kind = readKey<string>(AppPart.JKEY_KIND).mapVal(AppPart.readKind);
      return new AppPart(
        readKey<string>(AppPart.JKEY_NAME),
        kind, infoFilePath, deps, conflicts, androidNative
      );
    }

    /// <summary>
    /// A missing key throws in strict mode or when no ifMissing is given; otherwise ifMissing
    /// supplies the value. A present value of the wrong type turns the cast failure into an
    /// ArgumentException that names the file and the key.
    /// </summary>
    A readKey<A>(string key, Fn<A> ifMissing = null) {
      var self = this;
      return
        self.json.get(key)
            .fold(
              () => {
                if (self.strictMode || ifMissing == null)
                  throw new ArgumentException($"{self.infoFilePath}: '{key}' is missing!");
                else return ifMissing();
              },
              l => {
                try { return (A) l; }
                catch (Exception e) {
                  throw new ArgumentException($"{self.infoFilePath}: '{key}' cannot cast to {typeof(A)}: {e}");
                }
              }
            );
    }
  }

  public static class AppParts {
    public const string DEFAULT_PARTS_DIR = "vendor/tlpgame/parts";
    public const string DEFAULT_INFO_FILE = "part_info.json";

    /// <summary>
    /// Every immediate subdirectory of partsDir must contain infoFile; a missing or malformed file
    /// is logged with its directory and rethrown, so one bad part fails the whole read.
    /// </summary>
    public static List<AppPart> read(
      string partsDir = DEFAULT_PARTS_DIR,
      string infoFile = DEFAULT_INFO_FILE,
      bool strictMode = true
    ) {
      var parts =
        Directory.GetDirectories(partsDir).Select(path => new PathStr(path)).Select(path => {
          try {
            var infoFilePath = path / infoFile;
            var json = Json.Deserialize(File.ReadAllText(infoFilePath)).cast().to<Dictionary<string, object>>();
            return AppPart.read(path, infoFilePath, json, strictMode);
          }
          catch (Exception e) {
            Log.error($"Error loading '{path}'", e);
            throw;
          }
        }).ToList();
      // An ordinal comparison gives the same name order regardless of culture.
      parts.Sort((p1, p2) => String.Compare(p1.name, p2.name, StringComparison.Ordinal));
      return parts;
    }

    /// <summary>
    /// Overwrites the info file at each part's infoFilePath; fields left out of toJsonDict, such as
    /// androidNative, are not stored.
    /// </summary>
    public static void write(IEnumerable<AppPart> parts) {
      foreach (var part in parts) {
        File.WriteAllText(part.infoFilePath, part.toJson());
      }
    }

    /** Scoops all the parts pointed to by [enabledPartNames] and their dependencies into a neat little HashSet. :-| **/
    public static HashSet<AppPart> resolveDependencies(
      IEnumerable<AppPart> allParts, IEnumerable<string> enabledPartNames
    ) {
      var enabledParts = new HashSet<AppPart>();
      // ToDictionary throws if two parts share a name, and the indexer below throws
      // KeyNotFoundException for an enabled name with no part.
      var partsByName = allParts.ToDictionary(a => a.name);
      foreach (var enabledPartName in enabledPartNames) {
        enabledParts.Add(partsByName[enabledPartName]);
      }
      // size starts at 0, so with no enabled names the set comes back empty at once; otherwise
      // passes repeat until one adds nothing, which pulls in transitive dependencies and still
      // ends on cycles. Example: enabling A, where A needs B and B needs C, grows the set 1→2→3,
      // and the third pass adds nothing and stops.
      var size = 0;
      while (enabledParts.Count != size) {
        size = enabledParts.Count;
        var newDeps = enabledParts.SelectMany(p => p.dependencyNames).Select(name => partsByName.a(name)).toHashSet();
        foreach (var newDep in newDeps) enabledParts.Add(newDep);
      }
      return enabledParts;
    }

    /**
     * Returns each part that conflicts with other parts in [parts],
     * paired with those conflicting parts.
     **/
    public static ImmutableArray<Tpl<AppPart, ImmutableArray<AppPart>>> checkForConflicts(
      ICollection<AppPart> parts
    ) {
      // Conflicts are looked up only among parts, so a named part outside the collection is
      // ignored; if A and B each list the other, both A and B get an entry.
      var result = ImmutableArray<Tpl<AppPart, ImmutableArray<AppPart>>>.Empty;
      foreach (var part in parts) {
        Fn<string, Option<AppPart>> findByName = name => parts.find(p => p.name == name);
        var conflicts = part.conflictsWith.collect(findByName).ToImmutableArray();
        if (conflicts.nonEmpty()) 
          result = result.Add(F.t(part, conflicts));
      }
      return result;
    }
    
    /// <summary>
    /// Library parts that no part in allParts lists as a dependency; Required and Standalone parts
    /// are never returned.
    /// </summary>
    public static IEnumerable<AppPart> filterOrphans(IList<AppPart> allParts) =>
      allParts.Where(
        part =>
          part.kind == AppPart.Kind.Library && 
          !allParts.Any(p => p.dependencyNames.Contains(part.name))
      );
  }
}
