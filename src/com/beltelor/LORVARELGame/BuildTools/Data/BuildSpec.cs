/*
 * Value types that describe a build: whether to open the output folder, whether to run release
 * checks, and which post-build step follows.
 */
using com.beltelor.LORVARELLib.Functional;

namespace com.beltelor.LORVARELGame.BuildTools.Data {
  public struct BuildSpec {
    public readonly bool openExplorerAfterBuild;
    public readonly bool doReleaseChecks;
    public readonly PostBuildSpec postBuild;

    public BuildSpec(bool openExplorerAfterBuild, bool doReleaseChecks, PostBuildSpec postBuild) {
      this.openExplorerAfterBuild = openExplorerAfterBuild;
      this.doReleaseChecks = doReleaseChecks;
      this.postBuild = postBuild;
    }
  }

  public static class PostBuildSpecExts {
    /// <summary>
    /// Some only for an AndroidPostBuildSpec; the as cast yields null for any other spec.
    /// </summary>
    public static Option<AndroidPostBuildSpec> asAndroid(this PostBuildSpec spec) => F.opt(spec as AndroidPostBuildSpec);
  }

  public class NoPostBuildSpec : PostBuildSpec {
    NoPostBuildSpec() {}
    /// <summary>
    /// The private constructor makes instance the only NoPostBuildSpec.
    /// </summary>
    public static readonly NoPostBuildSpec instance = new NoPostBuildSpec();
  }

  public struct AndroidInstallToDevice {
    public readonly AndroidPackageType pkgType;
    public readonly string launchActivity;

    public AndroidInstallToDevice(AndroidPackageType pkgType, string launchActivity) {
      this.pkgType = pkgType;
      this.launchActivity = launchActivity;
    }
  }
}
