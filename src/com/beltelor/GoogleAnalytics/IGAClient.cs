namespace com.beltelor.GoogleAnalytics {
  /// <summary>Sends hits to Google Analytics.</summary>
  public interface IGAClient {
    void Event(GAEvent data);
    void AppView(GAAppView data);
    void Item(GAItem data);
    void Timing(GATiming data);
  }

  public class GAEvent {
    public readonly string category, action, label;

    public GAEvent(string category, string action, string label) {
      this.category = category;
      this.action = action;
      this.label = label;
    }
  }

  // Only passed through here: nothing builds or reads them.
  public class GAAppView {}
  public class GAItem {}
  public class GATiming {}
}
