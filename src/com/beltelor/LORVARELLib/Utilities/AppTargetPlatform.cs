/*
 * Target platforms; Platform.subname lowercases the name, giving "android".
 */
namespace com.beltelor.LORVARELLib.Utilities {
  public enum AppTargetPlatform { Android }
}
