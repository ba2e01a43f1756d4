/*
 * Static calls forward to the shared defaultLogger, except error, which goes straight to
 * Debug.LogError with the exception text on the line after the message, bypassing ILog.
 */
using System;
using UnityEngine;

namespace com.beltelor.LORVARELLib.Logger {
  /// <summary>Logs through <see cref="defaultLogger"/>, which writes to the engine's log with every level on.</summary>
  public static class Log {
    public static readonly ILog defaultLogger = new UnityLog();

    public static bool isDebug => defaultLogger.isDebug;
    public static bool isWarn => defaultLogger.isWarn;
    /// <summary>
    /// Always writes through defaultLogger; reading isDebug first lets a caller skip building the
    /// message.
    /// </summary>
    public static void rdebug(string msg) => defaultLogger.debug(msg);
    public static void info(string msg) => defaultLogger.info(msg);
    public static void warn(string msg) => defaultLogger.warn(msg);
    public static void error(string msg, Exception e) => Debug.LogError($"{msg}\n{e}");

    class UnityLog : ILog {
      public bool isDebug => true;
      public bool isInfo => true;
      public bool isWarn => true;
      /// <summary>
      /// Debug and info both go to Debug.Log, so the console shows them at one level.
      /// </summary>
      public void debug(string msg) => Debug.Log(msg);
      public void info(string msg) => Debug.Log(msg);
      public void warn(string msg) => Debug.LogWarning(msg);
    }
  }
}
