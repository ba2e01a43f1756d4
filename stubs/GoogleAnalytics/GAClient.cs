// Stand-in for the Google Analytics service: no hit leaves this machine; each one is written to the
// log instead.
using UnityEngine;

namespace com.beltelor.GoogleAnalytics {
  public class GAClient : IGAClient {
    public void Event(GAEvent data) => Debug.Log($"GA event: {data.category} / {data.action} / {data.label}");
    public void AppView(GAAppView data) => Debug.Log($"GA app view: {data.screenName}");
    public void Item(GAItem data) => Debug.Log("GA item");
    public void Timing(GATiming data) => Debug.Log("GA timing");
  }
}
