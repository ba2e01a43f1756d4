/*
 * A length of time in seconds, e.g. 2.5f.seconds() makes one that prints as 2.5s.
 */
namespace com.beltelor.LORVARELLib.Data {
  public struct Duration {
    public readonly float seconds;
    public Duration(float seconds) { this.seconds = seconds; }
    public override string ToString() => $"{seconds}s";
  }

  public static class DurationExts {
    public static Duration seconds(this float seconds) => new Duration(seconds);
  }
}
