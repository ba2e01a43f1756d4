/*
 * Maps an Android package type to the Gradle flavor names of the generated project, e.g. ARM gives
 * task "assembleArmProdRelease" and, for product "Game", file "Game-arm-prod-release.apk".
 */
using System;
using com.beltelor.LORVARELLib.Functional;

namespace com.beltelor.LORVARELGame.BuildTools.Data {
  public static class AndroidPackageTypeExts {
    public static string toGradleArch(this AndroidPackageType t) {
      switch (t) {
        case AndroidPackageType.ARM: return "Arm";
        case AndroidPackageType.X86: return "X86";
        case AndroidPackageType.FAT: return "Fat";
        // Any other enum value throws.
        default: return F.throws<string>(new ArgumentException($"Unknown {nameof(AndroidPackageType)}: {t}"));
      }
    }

    public static string gradleBuildCommand(this AndroidPackageType t) =>
      $"assemble{t.toGradleArch()}ProdRelease";

    public static string apkName(this AndroidPackageType t, string productName) =>
      $"{productName}-{t.toGradleArch().ToLower()}-prod-release.apk";
  }
}
