namespace com.beltelor.LORVARELGame.Logging {
  /// <summary>Analytics event: something entered a trigger.</summary>
  public class AE_OnTrigger {
    public readonly string action, label;

    public AE_OnTrigger(string action, string label) {
      this.action = action;
      this.label = label;
    }
  }
}
