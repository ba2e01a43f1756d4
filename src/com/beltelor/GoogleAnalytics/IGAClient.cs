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

  /// <summary>A screen view.</summary>
  public class GAAppView {
    public readonly string screenName;

    public GAAppView(string screenName) {
      this.screenName = screenName;
    }
  }

  // Only passed through here: nothing builds or reads them.
  public class GAItem {}
  public class GATiming {}
}
