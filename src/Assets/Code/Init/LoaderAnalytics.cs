/*
 * Wraps another analytics client and forwards each event, app view, item and timing call to it
 * only when the app is not running in the Unity editor.
 */
using com.beltelor.GoogleAnalytics;
using UnityEngine;

namespace Assets.Code.Init {
  /// <summary>
  /// Analytics that dont send anything if player is in editor.
  /// </summary>
  public class LoaderAnalytics : IGAClient {
    readonly IGAClient backing;
    /// <summary>
    /// Evaluated on every call, not cached.
    /// </summary>
    bool isApp => !Application.isEditor;

    public LoaderAnalytics(IGAClient backing) { this.backing = backing; }
    
    public void Event(GAEvent data) { if (isApp) backing.Event(data); }
    public void AppView(GAAppView data) { if (isApp) backing.AppView(data); }
    public void Item(GAItem data) { if (isApp) backing.Item(data); }
    public void Timing(GATiming data) { if (isApp) backing.Timing(data); }
  }
}
