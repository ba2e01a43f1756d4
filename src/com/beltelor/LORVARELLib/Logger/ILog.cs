/*
 * Three log levels, each with an on-switch and a write method.
 */
namespace com.beltelor.LORVARELLib.Logger {
  public interface ILog {
    bool isDebug { get; }
    bool isInfo { get; }
    bool isWarn { get; }
    void debug(string msg);
    void info(string msg);
    void warn(string msg);
  }
}
