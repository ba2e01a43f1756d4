namespace com.beltelor.LORVARELGame.Configuration {
  public partial struct AgeQuestionCfg {
    /// <summary>The answer declines for good.</summary>
    public struct Never {}

    public partial struct NotNow {
      /// <summary>Ask again in the next session.</summary>
      public struct NextSession {}
    }
  }
}
