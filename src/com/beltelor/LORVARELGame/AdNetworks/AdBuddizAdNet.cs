/*
 * Connects the AdBuddiz SDK to the shared ad-network provider factory, for Android only. The init
 * function optionally attaches logging handlers, sets the SDK log level and publisher key, and
 * registers debug-console commands. It also forwards the manager's show, click and hide events
 * into one listener set stored in FactoryData. The interstitial and rewarded builders then receive
 * that data and pass fetch, show, readiness and cache-result functions to interstitialFns and
 * rewardedFns.
 */
using com.beltelor.LORVARELGame.Configuration;
using com.beltelor.LORVARELLib.Components.DebugConsole;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Logger;
using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;
using AB = AdBuddizBinding;
using AbLogLevel = AdBuddizBinding.ABLogLevel;

namespace com.beltelor.LORVARELGame.AdNetworks {
  class AdBuddizAdNet : AdNetworkProviderHelpers {
    const AdNetwork NETWORK = AdNetwork.AdBuddiz;

    /// <summary>
    /// Carries state from init to the builders: the interstitial listeners are fed by manager
    /// events attached once in init.
    /// </summary>
    struct FactoryData {
      public readonly SingleSubscriberAdEventListeners interstitial;

      public FactoryData(SingleSubscriberAdEventListeners interstitial) {
        this.interstitial = interstitial;
      }
    }

    public static readonly AdNetworkProvider.IFactory factory = new AdNetworkProvider.Factory<FactoryData>(
      NETWORK, new[] {RuntimePlatform.Android},
      initData => {
        var cfg = initData.cfg;
        // The flag is read once here, so changing it later neither adds nor removes these logging
        // handlers.
        if (LORVARELGame.adNetworkLogging.value) {
          AdBuddizManager.didCacheAd += () => log0(NETWORK, "didCacheAd");
          AdBuddizManager.didClick += () => log0(NETWORK, "didClick");
          AdBuddizManager.didFailToShowAd += _ => log(NETWORK, "didFailToShowAd", _);
          AdBuddizManager.didHideAd += () => log0(NETWORK, "didHideAd");
          AdBuddizManager.didShowAd += () => log0(NETWORK, "didShowAd");

          AdBuddizRewardedVideoManager.didFetch +=
            () => log0(NETWORK, "AdBuddizRewardedVideoManager.didFetch");
          AdBuddizRewardedVideoManager.didFail += _ => log(
            NETWORK, "AdBuddizRewardedVideoManager.didFail", _
          );
          AdBuddizRewardedVideoManager.didComplete +=
            () => log0(NETWORK, "AdBuddizRewardedVideoManager.didComplete");
          AdBuddizRewardedVideoManager.didNotComplete +=
            () => log0(NETWORK, "AdBuddizRewardedVideoManager.didNotComplete");
        }

        // Debug builds get Info output, all others only Error.
        AB.SetLogLevel(Log.isDebug ? AbLogLevel.Info : AbLogLevel.Error);
        AB.SetAndroidPublisherKey(cfg.adBuddiz.publisherKey);
        // The same key goes to both platform setters, even though the factory lists only Android.
        AB.SetIOSPublisherKey(cfg.adBuddiz.publisherKey);

        DConsole.instance.onShow += dc => {
          var registrar = dc.registrarFor(NETWORK.ToString());
          registrar.register("Test Mode On", AB.SetTestModeActive);
          // Since C# 5 each foreach iteration has its own variable, so each command's lambda sets
          // the level it was registered with.
          foreach (var level in new[] {AbLogLevel.Error, AbLogLevel.Info, AbLogLevel.Silent})
            registrar.register($"Log Level={level}", () => AB.SetLogLevel(level));
          registrar.register("Has Interstitial?", AB.IsReadyToShowAd);
          registrar.register("Show Interstitial", AB.ShowAd);
          registrar.register("Fetch Rewarded", AB.RewardedVideo.Fetch);
          registrar.register("Has Rewarded?", AB.RewardedVideo.IsReadyToShow);
          registrar.register("Show Rewarded", AB.RewardedVideo.Show);
        };

        // These handlers push on every SDK event; which caller hears it depends on who last
        // subscribed to data.interstitial.
        var data = new FactoryData(new SingleSubscriberAdEventListeners());
        AdBuddizManager.didShowAd += () => data.interstitial.shown.push(F.unit);
        AdBuddizManager.didClick += () => data.interstitial.clicked.push(F.unit);
        AdBuddizManager.didHideAd += () => data.interstitial.closed.push(F.unit);
        return createData(data);
      },
      null,
      data => {
        // Only successful caching is reported here; no failure result is ever pushed for
        // interstitials.
        var cacheResult = new Subject<CacheResult>();
        AdBuddizManager.didCacheAd += () => cacheResult.push(CacheResult.Ad);
        return interstitialFns(
          NETWORK, AB.CacheAds, report => {
            // Subscribing before ShowAd keeps the didShowAd event from firing with no listener
            // attached.
            data.interstitial.subscribe(report);
            AB.ShowAd();
          }, cacheResult, AB.IsReadyToShowAd
        );
      },
      data => {
        // The future resolves true if the video completed and false if it did not, from whichever
        // of the two events fires first.
        Fn<Future<bool>> showRewarded = () => Future<bool>.async((p, f) => {
          AdBuddizRewardedVideoManager.DidComplete didComplete = () => p.complete(true);
          AdBuddizRewardedVideoManager.DidNotComplete didNotComplete = () => p.complete(false);
          AdBuddizRewardedVideoManager.didComplete += didComplete;
          AdBuddizRewardedVideoManager.didNotComplete += didNotComplete;
          // Detaching on completion keeps later rewarded videos from trying to complete this
          // finished promise.
          f.onComplete(_ => {
            AdBuddizRewardedVideoManager.didComplete -= didComplete;
            AdBuddizRewardedVideoManager.didNotComplete -= didNotComplete;
          });
          // Show is called only after both handlers are attached, so an immediate result is not
          // lost.
          AB.RewardedVideo.Show();
        });

        var cacheResult = new Subject<CacheResult>();
        // Fetch success maps to Ad and any fetch failure to Fail; the failure argument is ignored.
        AdBuddizRewardedVideoManager.didFetch += () => cacheResult.push(CacheResult.Ad);
        AdBuddizRewardedVideoManager.didFail += _ => cacheResult.push(CacheResult.Fail);

        return rewardedFns(
          NETWORK, AB.RewardedVideo.Fetch, showRewarded, cacheResult, AB.RewardedVideo.IsReadyToShow
        );
      },
      null
    );
  }
}
