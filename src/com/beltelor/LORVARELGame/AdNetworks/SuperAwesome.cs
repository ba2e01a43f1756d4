/*
 * Bridges SuperAwesome SDK callback interfaces to C# events, so callers subscribe with delegates
 * instead of implementing the interfaces. Three handler classes cover loading, ad display and
 * video progress. Each interface method passes its argument unchanged to the matching event, and
 * does nothing when that event has no subscribers. The loader handler takes its two handlers in
 * its constructor, while the other two start with no subscribers.
 */
using System;
using SuperAwesome;
using UnityEngine;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;

namespace com.beltelor.LORVARELGame.AdNetworks {
  class SALoaderDelegateHandler : SALoaderInterface {
    public event Act<SAAd> onDidLoadAd;
    public event Act<int> onDidFailToLoadAd;

    /// <summary>
    /// These assignments replace any earlier handlers. Passing null leaves that callback silent,
    /// because didLoadAd and didFailToLoadAd check for null before invoking.
    /// </summary>
    public SALoaderDelegateHandler(Act<SAAd> onDidLoadAd, Act<int> onDidFailToLoadAd) {
      this.onDidLoadAd = onDidLoadAd;
      this.onDidFailToLoadAd = onDidFailToLoadAd;
    }

    public void didLoadAd(SAAd ad) { if (onDidLoadAd != null) onDidLoadAd(ad); }
    public void didFailToLoadAd(int placementId) { if (onDidFailToLoadAd != null) onDidFailToLoadAd(placementId); }
  }

  /// <summary>
  /// Every display callback hands the placement id to its event, so subscribers can tell placements
  /// apart by that id.
  /// </summary>
  class SAAdInterfaceDelegateHandler : SAAdInterface {
    public event Action<int> onAdWasShown;
    public event Action<int> onAdFailedToShow;
    public event Action<int> onAdWasClosed;
    public event Action<int> onAdWasClicked;
    public event Action<int> onAdHasIncorrectPlacement;

    public void adWasShown(int placementId) { if (onAdWasShown != null) onAdWasShown(placementId); }
    public void adFailedToShow(int placementId) { if (onAdFailedToShow != null) onAdFailedToShow(placementId); }
    public void adWasClosed(int placementId) { if (onAdWasClosed != null) onAdWasClosed(placementId); }
    public void adWasClicked(int placementId) { if (onAdWasClicked != null) onAdWasClicked(placementId); }
    public void adHasIncorrectPlacement(int placementId) { if (onAdHasIncorrectPlacement != null) onAdHasIncorrectPlacement(placementId); }
  }

  /// <summary>
  /// Progress callbacks are forwarded one to one; any ordering between them comes from the SDK, not
  /// from this class.
  /// </summary>
  class SAVideoAdInterfaceDelegateHandler : SAVideoAdInterface {
    public event Action<int> onAdStarted;
    public event Action<int> onVideoStarted;
    public event Action<int> onVideoReachedFirstQuartile;
    public event Action<int> onVideoReachedMidpoint;
    public event Action<int> onVideoReachedThirdQuartile;
    public event Action<int> onVideoEnded;
    public event Action<int> onAdEnded;
    public event Action<int> onAllAdsEnded;


    public void adStarted(int placementId) { if (onAdStarted != null) onAdStarted(placementId); }
    public void videoStarted(int placementId) { if (onVideoStarted != null) onVideoStarted(placementId); }
    public void videoReachedFirstQuartile(int placementId) { if (onVideoReachedFirstQuartile != null) onVideoReachedFirstQuartile(placementId); }
    public void videoReachedMidpoint(int placementId) { if (onVideoReachedMidpoint != null) onVideoReachedMidpoint(placementId); }
    public void videoReachedThirdQuartile(int placementId) { if (onVideoReachedThirdQuartile != null) onVideoReachedThirdQuartile(placementId); }
    public void videoEnded(int placementId) { if (onVideoEnded != null) onVideoEnded(placementId); }
    public void adEnded(int placementId) { if (onAdEnded != null) onAdEnded(placementId); }
    public void allAdsEnded(int placementId) { if (onAllAdsEnded != null) onAllAdsEnded(placementId); }
  }
}
