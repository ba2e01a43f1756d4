/*
 * Builds the Vungle ad-network factory for Android and iPhone, offering plain interstitials and
 * incentivized videos. The closures created in the static constructor share two values: a reactive
 * flag for whether a video is playing, and the promise of the incentivized video in progress. Init
 * registers Vungle, optional event logging and debug-console actions, and hooks the started and
 * viewed events to the playing flag, which it exposes as both signals. Showing an incentivized ad
 * stores its promise, which the next viewed event completes with true and then clears.
 */
using com.beltelor.LORVARELLib.Components.DebugConsole;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELGame.Configuration;

namespace com.beltelor.LORVARELGame.AdNetworks {
  class VungleAdNet : AdNetworkProviderHelpers {
    const AdNetwork NETWORK = AdNetwork.Vungle;

    public static readonly AdNetworkProvider.IFactory factory;

    static VungleAdNet() {
      var videoInterstitialPlaying = RxRef.a(false);
      var videoWatched = F.none<Promise<bool>>();

      factory = new AdNetworkProvider.Factory<Unit>(
        NETWORK, new[] { RuntimePlatform.Android, RuntimePlatform.IPhonePlayer },
        initData => {
          var cfg = initData.cfg;
          Vungle.init(cfg.vungle.appId, cfg.vungle.appId);

          if (LORVARELGame.adNetworkLogging.value) {
            Vungle.onAdStartedEvent += logger0(NETWORK, "onAdStartedEvent");
            Vungle.onAdEndedEvent += logger0(NETWORK, "onAdEndedEvent");
            Vungle.onAdViewedEvent += (timeWatched, totalDuration) =>
              log(NETWORK, "onAdViewedEvent", $"[watched:{timeWatched}] [total duration:{totalDuration}]");
          }
          DConsole.instance.onShow += dc => {
            var logger = dc.registrarFor(NETWORK.ToString());
            logger.register("Ad Available?", Vungle.isAdvertAvailable);
            logger.register("Show Interstitial", () => Vungle.playAd(false, ""));
            logger.register("Show Incentivized", () => Vungle.playAd(true, ""));
          };

          // The playing flag is set on start and cleared on the viewed event, not on
          // onAdEndedEvent.
          Vungle.onAdStartedEvent += () => videoInterstitialPlaying.value = true;
          Vungle.onAdViewedEvent += (timeWatched, totalDuration) => videoInterstitialPlaying.value = false;

          return createData(F.unit, new AdNetworkSignals(
            videoInterstitialPlaying, videoInterstitialPlaying
          ));
        },

        null,
        data => new InterstitialFns(
          NETWORK,
          new RefreshInterstitialFn(() => { }),
          new ShowInterstitialFn(() => {
            if (Vungle.isAdvertAvailable()) {
              Vungle.playAd(false, "");
              return Future.successful(true);
            }
            return Future.successful(false);
          })
        ),
        data => {
          var hasAd = RxRef.a(false);
          Vungle.onCachedAdAvailableEvent += () => hasAd.value = true;
          Vungle.onAdViewedEvent += (timeWatched, totalDuration) => {
            // Any viewed event completes the pending promise with true, whatever the time watched.
            // The reset that follows keeps a later viewed event from completing the same promise
            // again.
            videoWatched.each(f => f.complete(true));
            videoWatched = F.none<Promise<bool>>();
          };

          return new IncentivizedFns(
            NETWORK, hasAd, new InternalShowIncentivizedFn(() => Future<bool>.async(p => {
              videoInterstitialPlaying.value = true;
              videoWatched = F.some(p);
              // hasAd is cleared before playing, so availability stays false until Vungle next
              // reports a cached ad.
              hasAd.value = false;
              Vungle.playAd(true, "");
            }))
          );
        },
        null
      );
    }
  }
}
