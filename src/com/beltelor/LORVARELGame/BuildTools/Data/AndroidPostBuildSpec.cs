/*
 * Holds the options for Android post-build steps. The deploy factory skips file copying and
 * installs one package type to a device with no other types requested. The release factory copies
 * files, installs nothing and requires a non-empty package list. The constructor merges the
 * installed package type into buildFor, so that type is always built.
 */
using System.Collections.Generic;
using System.Linq;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Functional;
using static com.beltelor.LORVARELLib.Assertions.AssertionExts;
// ReSharper disable MemberCanBePrivate.Global
// ReSharper disable UnusedAutoPropertyAccessor.Global

namespace com.beltelor.LORVARELGame.BuildTools.Data {
  public class AndroidPostBuildSpec : PostBuildSpec {
    public readonly bool copyFiles;
    public readonly string additionalGradleCommands;
    public readonly string adbAdditions;
    public readonly Option<AndroidInstallToDevice> installToDevice;
    public readonly HashSet<AndroidPackageType> buildFor;

    public AndroidPostBuildSpec(
      bool copyFiles, string additionalGradleCommands, string adbAdditions,
      Option<AndroidInstallToDevice> installToDevice, IEnumerable<AndroidPackageType> buildFor
    ) {
      this.copyFiles = copyFiles;
      this.additionalGradleCommands = additionalGradleCommands;
      this.adbAdditions = adbAdditions;
      this.installToDevice = installToDevice;
      this.buildFor = new HashSet<AndroidPackageType>(buildFor);

      // Adds the install target's package type to the set, so deploy with an empty list still
      // builds that package; the HashSet ignores it if already present.
      installToDevice.each(t => this.buildFor.Add(t.pkgType));
    }

    public static AndroidPostBuildSpec deploy(
      AndroidInstallToDevice devicePackage, string adbAdditions
    ) => new AndroidPostBuildSpec(
      false, "", adbAdditions, devicePackage.some(), Enumerable.Empty<AndroidPackageType>()
    );

    public static AndroidPostBuildSpec release(ICollection<AndroidPackageType> buildFor) {
      // Release has no install target to contribute a package, so an empty list would leave
      // nothing to build.
      buildFor.requireNotEmpty("Please provide android packages which should be built!");
      return new AndroidPostBuildSpec(true, "", "", F.none<AndroidInstallToDevice>(), buildFor);
    }
  }
}
