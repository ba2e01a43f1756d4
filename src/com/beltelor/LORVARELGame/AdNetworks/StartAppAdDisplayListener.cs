/*
 * Adapts StartApp's display-listener callbacks into C# events. Each callback raises its matching
 * event, and does nothing when no handler is subscribed.
 */
using System;
using com.beltelor.LORVARELLib.Functional;
using StartApp;

namespace com.beltelor.LORVARELGame.AdNetworks {
  public class StartAppAdDisplayListener : StartAppWrapper.AdDisplayListener {
    public event Action onAdHidden;
    public event Action onAdDisplayed;
    public event Action onAdClicked;

    public void adHidden() { if (onAdHidden != null) onAdHidden(); }
    public void adDisplayed() { if (onAdDisplayed != null) onAdDisplayed(); }
    public void adClicked() { if (onAdClicked != null) onAdClicked(); }
  }
}
