namespace com.beltelor.LORVARELGame.BuildTools.Data {
  /// <summary>What to do after the player build.</summary>
  public interface PostBuildSpec {}

  /// <summary>Which processor architectures an Android package holds; FAT holds both.</summary>
  public enum AndroidPackageType { ARM, X86, FAT }
}
