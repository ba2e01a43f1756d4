using System;
using System.Collections.Generic;
using System.Linq;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Filesystem;
using com.beltelor.LORVARELLib.Functional;

namespace com.beltelor.LORVARELGame.BuildTools.Gradle {
  static class GradleTemplates {
    /// <summary>
    /// Shared header prepended to both the library and the main template; it pins the Android
    /// Gradle plugin classpath.
    /// </summary>
    public const string buildscript = @"
buildscript {
    repositories {
        jcenter()
    }

    dependencies {
        classpath 'com.android.tools.build:gradle:1.3.1'
    }
}
";
    /// <summary>
    /// Also prepended to both templates; it turns off every Gradle task whose name starts with
    /// lint.
    /// </summary>
    public const string noLint = @"
// Having a lint with unity projects is pointless...
tasks.whenTaskAdded { task ->
    if (task.name.startsWith('lint')) {
        task.enabled = false
    }
}
";
    /// <summary>
    /// Without this property there is an error:
    /// Execution failed for task ':Unity:packageLibDebugBundle'.
    /// > DEPRECATED: NDK integration has changed in the Android Gradle plugin version 0.7 and is not compatible with the
    /// > previous syntax.
    /// > You can find migration instructions at http://tools.android.com/tech-docs/new-build-system/ndk-integration. To
    /// > disable this check, set the project property:
    /// >     android.useDeprecatedNdk=true
    /// 
    /// This is a project property, but it is defined in backward way, so Gradle thinks that it is a system property.
    /// Without this property (added by hand into the project gradle.properties) it fails if gradle project is opened or
    /// any other switch provided. (Gradle version is 2.9-rc-3)
    /// </summary>
    public const string projectGradleProperties = @"
android.useDeprecatedNdk=true
";

    /// <summary>
    /// Emits one compile line per library module, e.g. ["A", "B"] gives compile project(':A') and
    /// compile project(':B') on separate lines; no modules give an empty string.
    /// </summary>
    public static string depsString(IEnumerable<string> deps) =>
      deps.Select(l => $"compile project(':{l}')").mkString("\n");

    /// <summary>
    /// The main project comes first, then the libraries, e.g. ("Main", ["A"]) gives include
    /// ':Main', ':A'.
    /// </summary>
    public static string settingsGradleTemplate(string mainProjectName, IEnumerable<string> projectLibraries) {
      var strs =
        mainProjectName.Yield()
        .Concat(projectLibraries)
        .Select(s => $"':{s}'")
        .ToArray();
      var modules = String.Join(", ", strs);
      return $"include {modules}";
    } 

    /// <summary>
    /// Library modules compile against the Unity classes jar at the given path and any jars in
    /// libs; %%dependencies%% takes the extra compile lines.
    /// </summary>
    public static string libTemplate(LibTemplateData d) => format(
      buildscript +
      noLint + 
      @"

apply plugin: 'com.android.library'

dependencies {
    compile files('%%unityClassesJarPath%%')
    compile fileTree(dir: 'libs', include: ['*.jar'])

%%dependencies%%
}

android {
    compileSdkVersion 23
    buildToolsVersion '23.0.2'

    defaultConfig {
      minSdkVersion 14
      multiDexEnabled true
    }

    sourceSets {
      main {
        manifest.srcFile 'AndroidManifest.xml'
        java.srcDirs = ['src']
        resources.srcDirs = ['src']
        aidl.srcDirs = ['src']
        renderscript.srcDirs = ['src']
        res.srcDirs = ['res']
        assets.srcDirs = ['assets']

        jni.srcDirs = []
        jniLibs.srcDir 'libs'
      }
    }

    lintOptions {
        abortOnError false
    }
}
",
      d.vars
    );

    /// <summary>
    /// Rejects a minSdkVersion below 14 before formatting, the same minimum the library template
    /// sets. In the script, each variant's versionCode is the abi flavor's code times 1000 plus the
    /// base code, e.g. arm (3) with versionCode 42 gives 3042, fat (0) gives 42 and x86 (6) gives
    /// 6042.
    /// </summary>
    public static string mainTemplate(MainTemplateData d) {
      if (d.minSdkVersion < 14)
        throw new Exception($"Gradle projects need Android SDK version of at least 14, but {d.minSdkVersion} was given!");

      return format(
        buildscript + noLint + @"

apply plugin: 'com.android.application'

dependencies {
  compile fileTree(dir: 'libs', include: ['*.jar'])
  compile 'com.android.support:multidex:1.0.1'

%%dependencies%%
}

android {
  compileSdkVersion 23 // Because we need isGame and other things
  buildToolsVersion '23.0.2'
  flavorDimensions 'abi', 'ver'

  defaultConfig {
    versionCode %%versionCode%%
    multiDexEnabled true
  }
  
  // https://code.google.com/p/analytics-issues/issues/detail?id=784
  defaultConfig.applicationId = ""%%bundleId%%""

  productFlavors {
    // Ensures architecture specific APKs have a higher version code
    // (otherwise an x86 build would end up using the arm build, which x86 devices can run)
    fat {
      dimension 'abi'
      ndk {
        abiFilters 'x86', 'armeabi-v7a'
        versionCode = 0;
      }
    }
    arm {
      dimension 'abi'
      ndk {
        abiFilter 'armeabi-v7a'
        versionCode = 3;
      }
    }
    x86 {
      dimension 'abi'
      ndk {
        abiFilter 'x86'
        versionCode = 6;
      }
    }

    // Define separate dev and prod product flavors.
    dev {
      dimension 'ver'
      // dev utilizes minSDKVersion = 21 to allow the Android gradle plugin
      // to pre-dex each module and produce an APK that can be tested on
      // Android Lollipop without time consuming dex merging processes.
      minSdkVersion 21
    }
    prod {
      dimension 'ver'
      // The actual minSdkVersion for the application.
      minSdkVersion %%minSdkVersion%%
    }
  }

  signingConfigs {
    release {
      try {
        storeFile file(RELEASE_STORE_FILE)
        storePassword RELEASE_STORE_PASSWORD
        keyAlias RELEASE_KEY_ALIAS
        keyPassword RELEASE_KEY_PASSWORD
      }
      catch (MissingPropertyException e) {
        println('Signing information missing!')
        println('Make sure the following properties are set in your ~/.gradle/gradle.properties')
        println('')
        println('RELEASE_STORE_FILE=c:/work/beltelor.keystore')
        println('RELEASE_STORE_PASSWORD=some_password')
        println('RELEASE_KEY_ALIAS=production')
        println('RELEASE_KEY_PASSWORD=some_password')
        println('')
        println('Quitting.')
        System.exit(1)
      }
    }
  }

  buildTypes {
    release {
      signingConfig signingConfigs.release
    }
  }

  sourceSets {
    main {
      manifest.srcFile 'AndroidManifest.xml'
      java.srcDirs = ['src']
      resources.srcDirs = ['src']
      aidl.srcDirs = ['src']
      renderscript.srcDirs = ['src']
      res.srcDirs = ['res']
      assets.srcDirs = ['assets']
  
      jni.srcDirs = []
      jniLibs.srcDir 'libs'
    }
  }

  lintOptions {
    abortOnError false
  }

  dexOptions {
    javaMaxHeapSize '4g'
  }
}

android.applicationVariants.all { variant ->
  // Ugly hard coded flavorDimensions position
  // If you have more than one flavorDimension, make sure to target the position for 'abi'
  def abiVersion = variant.productFlavors.get(0).versionCode

  variant.mergedFlavor.versionCode = abiVersion * 1000 + android.defaultConfig.versionCode
}
",
        d.vars 
      );
    }

    /// <summary>
    /// Replaces placeholders one key at a time; a %%name%% with no matching key stays in the output
    /// unchanged, and a key that does not appear in the text changes nothing.
    /// </summary>
    public static string format(string input, IDictionary<string, string> p) => 
      p.Aggregate(input, (current, prop) => current.Replace($"%%{prop.Key}%%", prop.Value));

    /// <summary>
    /// The private constructor means values come only from a, which fills the dependencies and
    /// unityClassesJarPath placeholders.
    /// </summary>
    internal struct LibTemplateData {
      public readonly Dictionary<string, string> vars;

      LibTemplateData(Dictionary<string, string> vars) {
        this.vars = vars;
      }

      /// <summary>
      /// The jar path goes into a Groovy single-quoted string, where backslashes act as escapes, so
      /// it is written in Unix form.
      /// </summary>
      public static LibTemplateData a(
        string extraDependencies, PathStr unityClassesJarPath
      ) =>
        new LibTemplateData(new Dictionary<string, string> {
          {"dependencies", extraDependencies},
          {"unityClassesJarPath", unityClassesJarPath.unixString}
        });
    }

    /// <summary>
    /// Keeps minSdkVersion as an int for the check in mainTemplate, next to the string placeholder
    /// values.
    /// </summary>
    internal struct MainTemplateData {
      public readonly int minSdkVersion;
      public readonly Dictionary<string, string> vars;

      MainTemplateData(int minSdkVersion, Dictionary<string, string> vars) {
        this.minSdkVersion = minSdkVersion;
        this.vars = vars;
      }

      /// <summary>
      /// Fills dependencies through depsString, plus minSdkVersion, versionCode and bundleId, with
      /// the numbers converted by ToString.
      /// </summary>
      public static MainTemplateData a(
        IEnumerable<string> projectLibraries, int minSdkVersion, int versionCode,
        string bundleIdentifier
      ) => new MainTemplateData(
        minSdkVersion, new Dictionary<string, string> {
          { "dependencies", depsString(projectLibraries) },
          { "minSdkVersion", minSdkVersion.ToString() },
          { "versionCode", versionCode.ToString() },
          { "bundleId", bundleIdentifier }
        }
      );
    }
  }
}
