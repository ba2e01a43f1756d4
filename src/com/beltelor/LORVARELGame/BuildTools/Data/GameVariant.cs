/*
 * Describes one build variant as a Unity asset: which standalone app parts and define symbols are
 * on, and which Android package types to build. allEnabledPartsWithDeps expands the enabled part
 * names with their dependencies and adds every Required part. defineSymbols turns those parts and
 * the active defines into one symbol set. OnValidate rereads part metadata from disk, publishes
 * the standalone names as inspector options, and disables entries that are no longer valid. Debug
 * inspector actions read and rewrite the part info files and log part states, orphans and
 * conflicts.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections.Immutable;
using AdvancedInspector;
using com.beltelor.LORVARELLib.Components.Interfaces;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Logger;
using JetBrains.Annotations;
using UnityEngine;
using static com.beltelor.LORVARELLib.Functional.F;

namespace com.beltelor.LORVARELGame.BuildTools.Data {
  [CreateAssetMenu(menuName = "Build/Game Variant")]
  [AdvancedInspector(true)]
  public class GameVariant : ScriptableObject, IMB_OnValidate {
    public AppPartInfo[] parts;
    public AvailableDefines availableDefines;
    public DefineInfo[] defines;

    [Help(HelpType.Information, "First package type will be installed to your device on build to device action")]
    public AndroidPackageType[] androidPackages;

    [SerializeField] string _name;
    public string name => _name;

    /// <summary>
    /// Requires at least one entry in androidPackages; only the first one is used for device
    /// installs.
    /// </summary>
    public AndroidPackageType installToDeviceAndroidPackage => androidPackages[0];

    public HashSet<AppPart> allEnabledPartsWithDeps(List<AppPart> allParts) {
      // Only names of enabled entries are passed in; entries disabled by OnValidate drop out here.
      var enabledParts = AppParts.resolveDependencies(
        allParts, parts.Where(pi => pi.enabled).Select(pi => pi.name)
      );
      // All required parts always have to be enabled.
      allParts.Where(p => p.kind == AppPart.Kind.Required).each(p => enabledParts.Add(p));
      return enabledParts;
    }

    public HashSet<string> defineSymbols(HashSet<AppPart> allEnabledParts, bool splitBinary) {
      // For example, parts with defines A and B, an active define C and splitBinary true give {A,
      // B, C, PLUGIN_SPLITBINARY}; a repeated symbol collapses into one set entry.
      var ret = (
        from part in allEnabledParts select part.define
      ).Concat(
        from define in defines where define._enabled select define._define
      ).toHashSet();
      if (splitBinary) ret.Add("PLUGIN_SPLITBINARY");
      return ret;
    }

    const string GROUP_DEBUG = "Debug";

    [Group(GROUP_DEBUG, 10, Expandable = false), Inspect, UsedImplicitly]
    [Descriptor("Update App Part info JSONs structure", "Reads the JSONs using loose mode (ignores missing fields) and rewrites them with all the required structure.")]
    void updateAppPartInfosStructure() {
      // ToList finishes reading every part before write starts rewriting the files.
      var loadedParts = AppParts.read(AppParts.DEFAULT_PARTS_DIR, AppParts.DEFAULT_INFO_FILE, false).ToList();
      Log.info($"Parts read: {loadedParts.asString()}");
      AppParts.write(loadedParts);
      Log.info($"Parts written");
    }

    [Group(GROUP_DEBUG), UsedImplicitly, Inspect]
    void listAppParts() {
      var allParts = AppParts.read(AppParts.DEFAULT_PARTS_DIR, AppParts.DEFAULT_INFO_FILE, true);
      Log.info($"App Part States:\n{allParts.asString()}\n\n");
    }

    [Group(GROUP_DEBUG), UsedImplicitly, Inspect]
    void listEnabledAppParts() {
      Log.info($"Enabled App Parts: {allEnabledPartsWithDeps(AppParts.read(AppParts.DEFAULT_PARTS_DIR, AppParts.DEFAULT_INFO_FILE, true)).asString()}\n\n");
    }

    [Group(GROUP_DEBUG), UsedImplicitly, Inspect]
    [Descriptor("List Orphaned App Parts", "Lists application parts which are neither standalone, nor a part of something as a dependency")]
    void listOrphanAppParts() {
      var allParts = AppParts.read(AppParts.DEFAULT_PARTS_DIR, AppParts.DEFAULT_INFO_FILE, true).ToList();
      // Both lists are materialised, so the read runs once and the orphan check runs once.
      var orphans = AppParts.filterOrphans(allParts).ToList();
      var orphansStr = orphans.isEmpty() ? "no orphan parts found" : orphans.asString();
      Log.info($"Orphan parts: {orphansStr}\n\n");
    }
    
    [Group(GROUP_DEBUG), UsedImplicitly, Inspect]
    void listAppPartConflicts() {
      var allParts = AppParts.read(AppParts.DEFAULT_PARTS_DIR, AppParts.DEFAULT_INFO_FILE, true);
      var enabled = allEnabledPartsWithDeps(allParts);
      // Conflicts are checked only among enabled parts, including their dependencies and the
      // Required parts.
      var conflicts = AppParts.checkForConflicts(enabled);
      Log.info("App part conflicts: \n" + conflictsString(conflicts));
    }

    public static string conflictsString(ImmutableArray<Tpl<AppPart, ImmutableArray<AppPart>>> conflicts) {
      // One line per part, for example "X -> Y, Z" when X conflicts with Y and Z.
      var ret = string.Join("\n", (
        from t in conflicts
        select $"{t._1.name} -> {t._2.Select(p => p.name).mkString(", ")}"
      ).ToArray());
      // An empty conflict array joins to an empty string, which is reported as "no conflicts".
      return ret.isEmpty() ? "no conflicts" : ret;
    }

    public void OnValidate() {
      // Part metadata is reread from disk on every validation, so the options reflect the current
      // files.
      var all = AppParts.read(AppParts.DEFAULT_PARTS_DIR, AppParts.DEFAULT_INFO_FILE, true);
      var standalone = all.Where(p => p.kind == AppPart.Kind.Standalone);
      var standaloneNames = standalone.Select(a => a.name).ToList();
      AppPartInfo.inspectorNameOptions = standaloneNames;
      
      // Parts that are missing or not standalone are disabled but keep their names.
      parts.validateRestrictedNames(standaloneNames);
      // Defines are validated against their own option list, separately from the parts.
      defines.onValidate(availableDefines);
    }
  }
}
