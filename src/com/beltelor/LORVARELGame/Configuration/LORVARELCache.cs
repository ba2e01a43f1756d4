/*
 * Keeps a fetched config on disk between runs: store writes it base64-encoded, read decodes it
 * back, and a file that can't be read is deleted so the next read starts clean. Files are keyed by
 * config version, product and platform through pathFor.
 */
using System;
using System.IO;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Filesystem;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Logger;
using com.beltelor.LORVARELLib.Utilities;
using UnityEngine;
using static com.beltelor.LORVARELLib.Functional.F;
using static com.beltelor.LORVARELLib.Filesystem.PersistentDataCache;

namespace com.beltelor.LORVARELGame.Configuration {
  public class LORVARELCache {
    public static PathStr pathFor(CfgVer cfgVer) {
      // For example, a version value of 5 gives a file named 5_<product>_<platform>_.json in the
      // persistent data cache.
      return fullPath($"{
        cfgVer.value}_{
        GeneratedBuildInfo.productShortName}_{
        Platform.subname}_.json"
      );
    }

    public static void store(
      PathStr cacheFile, ConfigJsonWithSource cfgSrc, ILog log
    ) {
      storeString(cacheFile, cfgSrc.serialize.toBase64()).voidFold(
        _ => {
          if (log.isInfo) log.info($"Fetched config cached to {cacheFile}");
        }, e => {
          if (log.isWarn)
            log.warn($"Can't cache fetched config to {cacheFile}: {e}");
        }
      );
    }

    public static Option<ConfigJsonWithSource> read(PathStr cacheFile, ILog log) {
      // The loop returns on its first item, so it acts as an if on an optional result; no item
      // means there is no file to read, and control falls through to none.
      foreach (var stringTry in readString(cacheFile)) {
        var maybeCached = stringTry.toEither
          .mapLeft(e => $"Reading file failed: {e}")
          .flatMapRight(cachedBase64 => doTry(() => cachedBase64.fromBase64()).toEither.mapLeft(e => $"Decoding failed: {e}"))
          .flatMapRight(s => ConfigJsonWithSource.deserialize(s).toEither
            .mapLeft(e => e.ToString()));

        foreach (var msg in maybeCached.leftValue) {
          if (log.isInfo) log.info(
            $"Reading cached config from {cacheFile} failed, will erase. " +
            $"Error was: {msg}"
          );
          // A bad file is removed so the same failure is not hit on every start; since maybeCached
          // is then a Left, its Right side is empty and nothing is returned.
          delete(cacheFile, log);
        }
        return maybeCached.rightValue;
      }
      return none<ConfigJsonWithSource>();
    }

    public static void delete(PathStr cacheFile, ILog log) {
      try {
        // Errors here are only logged, so a file that can't be deleted stays and fails again on
        // the next read.
        File.Delete(cacheFile);
      }
      catch (Exception e) {
        if (log.isInfo) log.info(
          $"Deleting corrupt cached config from {cacheFile} failed. " +
          $"Error was: {e}"
        );
      }
    }
  }
}
