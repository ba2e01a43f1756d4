namespace com.beltelor.LORVARELLib.Utilities {
  public static class Platform {
    /// <summary>The target platform in lower case, e.g. "android"; keeps files of platforms apart.</summary>
    public static string subname => AppUtils.targetPlatform.ToString().ToLower();
  }
}
