/*
 * Sends button clicks and trigger reports as analytics events through the injected client, which
 * receives every event.
 */
using com.beltelor.GoogleAnalytics;
using com.beltelor.LORVARELGame.Analytics;
using com.beltelor.LORVARELGame.Logging;

namespace Assets.Code.Init {
  public class Analytics : LORVARELAnalytics {
    public readonly IGAClient client;

    public Analytics(IGAClient client) {
      this.client = client;
    }

    //common events
    public void buttonEvent(string buttonName) {
      client.Event(new GAEvent("Button", "Click", buttonName));
    }

    /// <summary>
    /// Category is always Trigger; action and label are copied from the reported event.
    /// </summary>
    public void report(AE_OnTrigger evt) => client.Event(new GAEvent("Trigger", evt.action, evt.label));
  }
}
