namespace Assets.Code.Models {
  /// <summary>How a level was completed; handed to the level finished screen.</summary>
  public class LevelCompletedData {}

  /// <summary>The result of a level played in advanced mode; handed to the level finished screen.</summary>
  public class AdvancedLevelResult {}
}
