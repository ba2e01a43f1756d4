namespace com.beltelor.LORVARELGame {
  /// <summary>Facts about the build, as the build writes them.</summary>
  public static class GeneratedBuildInfo {
    public const string productShortName = "FKRs";
  }
}
