/*
 * Checks the build tooling against small inputs made on the spot: app parts read from JSON info
 * files in temporary folders, their dependency, conflict and orphan analysis, a game variant's
 * enabled parts and define symbols, Android package names and post-build specs, and the Google
 * Play and Gradle texts. Helpers write one folder per part, and readParts builds one fixed
 * six-part graph that two tests share.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.beltelor.LORVARELGame.BuildTools;
using com.beltelor.LORVARELGame.BuildTools.Data;
using com.beltelor.LORVARELGame.BuildTools.Gradle;
using com.beltelor.LORVARELGame.Purchases;
using UnityEngine;
using Xunit;

/// <summary>App parts, game variants, Android build specs and the Gradle and Google Play files.</summary>
public class BuildToolsTest {
  /// <summary>A parts folder with one folder per JSON (' for "), named by its index.</summary>
  static string partsDir(params string[] infos) {
    // Each call makes a fresh temporary folder, so no test sees another's parts.
    var dir = Directory.CreateTempSubdirectory().FullName;
    for (var i = 0; i < infos.Length; i++) {
      Directory.CreateDirectory(Path.Combine(dir, $"p{i}"));
      // Swapping ' for " lets the JSON sit in C# strings without escapes.
      File.WriteAllText(Path.Combine(dir, $"p{i}", AppParts.DEFAULT_INFO_FILE), infos[i].Replace('\'', '"'));
    }
    return dir;
  }

  /// <summary>
  /// deps and conflicts are raw list contents, such as "'lib'" or "'app', 'missing'".
  /// </summary>
  static string part(string name, string kind, string deps = "", string conflicts = "") =>
    $"{{'name': '{name}', 'kind': '{kind}', 'dependencies': [{deps}], 'conflicts': [{conflicts}]}}";

  static List<AppPart> readParts() {
    // The graph: app needs lib, which needs core; orphan is needed by nothing; other conflicts
    // with app and with a name no part has; req is of kind required.
    var dir = partsDir(
      part("app", "standalone", "'lib'", "'other'"), part("lib", "library", "'core'"), part("core", "library"),
      part("orphan", "library"), part("other", "standalone", "", "'app', 'missing'"), part("req", "required")
    );
    // Only app's folder gets an android subfolder, which is what makes its androidNative defined
    // and core's empty.
    Directory.CreateDirectory(Path.Combine(dir, "p0", "android"));
    return AppParts.read(dir);
  }

  static string[] names(IEnumerable<AppPart> parts) => parts.Select(p => p.name).OrderBy(n => n).ToArray();

  [Fact]
  public void appPartsResolveDependenciesOfDependenciesAndFindConflictsAndOrphans() {
    var all = readParts();
    // read returns the parts by name, not by folder: p1 holds lib, yet all[1] is core.
    Assert.Equal(new[] {"app", "core", "lib", "orphan", "other", "req"}, all.Select(p => p.name));
    Assert.True(all[0].androidNative.isDefined);
    Assert.True(all[1].androidNative.isEmpty);
    // Dependencies are followed transitively (app to lib to core), and req is not pulled in here.
    Assert.Equal(new[] {"app", "core", "lib"}, names(AppParts.resolveDependencies(all, new[] {"app"})));
    var conflicts = AppParts.checkForConflicts(all);
    // Each conflict appears from both sides, and the conflict with 'missing' yields no entry.
    Assert.Equal(new[] {"app", "other"}, conflicts.Select(t => t._1.name));
    Assert.Equal(new[] {"other", "app"}, conflicts.Select(t => t._2.Single().name));
    Assert.Equal(new[] {"orphan"}, names(AppParts.filterOrphans(all)));
    Assert.Throws<ArgumentOutOfRangeException>(() => AppPart.readKind("Library"));
  }

  [Fact]
  public void appPartsNeedEveryKeyInStrictModeAndAreWrittenWithAllOfThem() {
    // The first info lacks 'dependencies' and 'conflicts', so a strict read throws and a loose one
    // fills them with empty lists.
    var dir = partsDir("{'name': 'a', 'kind': 'library'}", part("b", "required", "'a'", "'c'"));
    Assert.Contains("'dependencies' is missing", Assert.Throws<ArgumentException>(() => AppParts.read(dir)).Message);
    var loose = AppParts.read(dir, strictMode: false);
    Assert.Empty(loose[0].dependencyNames);
    // After write the strict read succeeds and yields the same JSON, so every key was written out.
    AppParts.write(loose);
    Assert.Equal(loose.Select(p => p.toJson()), AppParts.read(dir).Select(p => p.toJson()));
  }

  [Fact]
  public void gameVariantEnablesPartsWithDependenciesAndRequiredOnesAndListsTheirDefines() {
    var all = readParts();
    var variant = ScriptableObject.CreateInstance<GameVariant>();
    variant.parts = new[] {
      new AppPartInfo {name = "app", enabled = true}, new AppPartInfo {name = "other"}
    };
    variant.defines = new[] {
      new DefineInfo {define = "ADS"}, new DefineInfo {define = "OFF", active = false}, new DefineInfo {define = "PART_APP"}
    };
    var enabled = variant.allEnabledPartsWithDeps(all);
    // req is enabled without being listed, and other stays off because its enabled flag is left
    // unset.
    Assert.Equal(new[] {"app", "core", "lib", "req"}, names(enabled));
    // OFF is dropped as inactive, and PART_APP shows once although it is both given and derived
    // from the enabled app.
    Assert.Equal(
      new[] {"ADS", "PART_APP", "PART_CORE", "PART_LIB", "PART_REQ", "PLUGIN_SPLITBINARY"},
      variant.defineSymbols(enabled, true).OrderBy(s => s)
    );
    Assert.Equal("app -> other\nother -> app", GameVariant.conflictsString(AppParts.checkForConflicts(all)));
    // Only the enabled parts are checked, and other is not among them.
    Assert.Equal("no conflicts", GameVariant.conflictsString(AppParts.checkForConflicts(enabled)));
  }

  [Fact]
  public void androidPackageTypesNameTheirGradleTaskAndApk() {
    Assert.Equal("Arm", AndroidPackageType.ARM.toGradleArch());
    Assert.Equal("assembleX86ProdRelease", AndroidPackageType.X86.gradleBuildCommand());
    Assert.Equal("Game-fat-prod-release.apk", AndroidPackageType.FAT.apkName("Game"));
  }

  [Fact]
  public void androidReleaseNeedsPackagesAndDeployBuildsTheDevicePackage() {
    // A release with no package types is rejected.
    Assert.Throws<ArgumentException>(() => AndroidPostBuildSpec.release(new List<AndroidPackageType>()));
    var deploy = AndroidPostBuildSpec.deploy(new AndroidInstallToDevice(AndroidPackageType.X86, "Main"), "");
    Assert.Equal(new[] {AndroidPackageType.X86}, deploy.buildFor);
    // The spec passed to BuildSpec comes back as the same object through asAndroid.
    Assert.Same(deploy, new BuildSpec(false, false, deploy).postBuild.asAndroid().get);
    Assert.True(NoPostBuildSpec.instance.asAndroid().isEmpty);
  }

  [Fact]
  public void googlePlayInfoSendsEuroCentsAndABlankDescriptionAsASpace() {
    // The blank description is sent as a single space, and the price as cents in EUR.
    var iap = new IAP {
      androidSku = "car1", priceEuroCents = 99, defaultLanguageListing = new IAPListing {title = "Car", description = ""}
    };
    Assert.Equal(
      ("{'application_name':'Game','package_name':'com.x','bundle_version':7,'apks':['a.apk'],'iaps':[{'sku':'car1'," +
      "'price':{'cents':99,'currency':'EUR'},'listing':{'title':'Car','description':' '}}]}").Replace('\'', '"'),
      GooglePlay.publishInfoJson(new List<string> {"a.apk"}, "Game", "com.x", 7, new[] {iap})
    );
  }

  [Fact]
  public void gradleSettingsIncludeTheMainProjectFirstAndTheMainTemplateNeedsSdk14() {
    Assert.Equal("include ':app', ':lib', ':x'", GradleTemplates.settingsGradleTemplate("app", new[] {"lib", "x"}));
    var main = GradleTemplates.mainTemplate(GradleTemplates.MainTemplateData.a(new[] {"lib"}, 14, 42, "com.x"));
    Assert.Contains("compile project(':lib')", main);
    Assert.DoesNotContain("%%", main);
    // A minimum SDK of 13 is refused, while 14 builds the template with no %% left in it.
    Assert.Throws<Exception>(() => GradleTemplates.mainTemplate(GradleTemplates.MainTemplateData.a(new string[0], 13, 1, "")));
  }
}
