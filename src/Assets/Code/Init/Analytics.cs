using com.beltelor.GoogleAnalytics;

namespace Assets.Code.Init {
  public class Analytics {
    public readonly IGAClient client;

    public Analytics(IGAClient client) {
      this.client = client;
    }

    //common events
    public void buttonEvent(string buttonName) {
      // All button clicks share category "Button" and action "Click", differing only by the label.
      client.Event(new GAEvent("Button", "Click", buttonName));
    }
  }
}
