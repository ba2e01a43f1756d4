using UnityEngine;

namespace com.beltelor.LORVARELLib.Concurrent {
  /// <summary>Which clock to read; Unity is the game time, slowed by Time.timeScale.</summary>
  public enum TimeScale { Unity }

  public static class TimeScaleExts {
    public static float now(this TimeScale timeScale) => Time.time;
  }
}
