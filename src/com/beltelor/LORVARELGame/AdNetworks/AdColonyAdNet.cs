/*
 * Connects the AdColony SDK to the shared ad-network provider factory on Android. Init optionally
 * attaches logging handlers, configures the SDK with the app version, app id and both zone ids,
 * and registers debug-console commands. It also stores the AdColony config and an interstitial
 * listener set in FactoryData. Each builder reads its own zone id from that config and filters the
 * global availability event down to that zone to produce cache results. No explicit fetch is done;
 * the cache functions passed to the helpers are empty.
 */
using com.beltelor.LORVARELGame.Configuration;
using com.beltelor.LORVARELLib.Components.DebugConsole;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;

namespace com.beltelor.LORVARELGame.AdNetworks {
  class AdColonyAdNet : AdNetworkProviderHelpers {
    struct FactoryData {
      /// <summary>
      /// Kept so the builders can read the interstitial and incentivized zone ids after init.
      /// </summary>
      public readonly AdColonyCfg cfg;
      public readonly SingleSubscriberAdEventListeners interstitial;

      public FactoryData(AdColonyCfg cfg) {
        this.cfg = cfg;
        interstitial = new SingleSubscriberAdEventListeners();
      }
    }

    public static readonly AdNetworkProvider.IFactory factory = new AdNetworkProvider.Factory<FactoryData>(
      AdNetwork.AdColony, new[] {RuntimePlatform.Android},
      initData => {
        var cfg = initData.cfg;
        if (LORVARELGame.adNetworkLogging.value) {
          AdColony.OnAdAvailabilityChange += (available, zoneId) => log(
            AdNetwork.AdColony, "OnAdAvailabilityChange",
            $"[available:{available}] [zone id:{zoneId}]"
          );
          AdColony.OnV4VCResult += (success, name, amount) => log(
            AdNetwork.AdColony, "OnV4VCResult",
            $"[success:{success}] [name:{name}] [amount:{amount}]"
          );
          AdColony.OnVideoStarted += () => log0(AdNetwork.AdColony, "OnVideoStarted");
          AdColony.OnVideoFinishedWithInfo += adShown => log(
            AdNetwork.AdColony, "OnVideoFinishedWithInfo",
            $"[ad shown:{adShown.toString()}]"
          );
          AdColony.OnVideoFinished += adShown => log(
            AdNetwork.AdColony, "OnVideoFinished", $"[ad shown:{adShown}]"
          );
        }

        // Both zones are passed here, so availability events can arrive for either and must be
        // filtered by the builders.
        AdColony.Configure(
          LORVARELGame.appVersion, cfg.adColony.appId,
          new[] {cfg.adColony.interstitialZoneId, cfg.adColony.incentivizedZoneId}
        );

        DConsole.instance.onShow += dc => {
          var registrar = dc.registrarFor(AdNetwork.AdColony.ToString());
          registrar.register("Has Video?", () => AdColony.IsVideoAvailable(cfg.adColony.interstitialZoneId));
          registrar.register("Show Video", () => AdColony.ShowVideoAd(cfg.adColony.interstitialZoneId));
          registrar.register("Has Incentivized?", () => AdColony.IsV4VCAvailable(cfg.adColony.incentivizedZoneId));
          registrar.register("Show Incentivized", () => AdColony.ShowV4VC(false, cfg.adColony.incentivizedZoneId));
        };

        var data = new FactoryData(cfg.adColony);
        AdColony.OnVideoStarted += () => data.interstitial.shown.push(F.unit);
        // A close is pushed only when adShown is true; a finish with adShown false sends no closed
        // event to the subscriber.
        AdColony.OnVideoFinished += adShown => { if (adShown) data.interstitial.closed.push(F.unit); };
        return createData(data);
      },
      null,
      data => {
        var id = data.cfg.interstitialZoneId;

        var onAvailabilityChange = new Subject<CacheResult>();
        // The same global event also carries incentivized-zone changes; the zoneId check keeps
        // only the interstitial zone.
        AdColony.OnAdAvailabilityChange += (available, zoneId) =>
        {
          if (zoneId == id) {
            onAvailabilityChange.push(availableToCacheResult(available: available));
          }
        };
        return interstitialFns(
          AdNetwork.AdColony, () => { },
          report => {
            // Subscribe first so the OnVideoStarted push triggered by ShowVideoAd reaches this
            // report.
            data.interstitial.subscribe(report);
            AdColony.ShowVideoAd(id);
          }, onAvailabilityChange, () => AdColony.IsVideoAvailable(id)
        );
      },
      data => {
        var id = data.cfg.incentivizedZoneId;

        Fn<Future<bool>> showRewarded = () => Future<bool>.async((p, f) => {
          // Only the success flag decides the result; the reward name and amount are ignored.
          AdColony.V4VCResultDelegate videoResult = (success, name, amount) => p.complete(success);
          AdColony.OnV4VCResult += videoResult;
          // The handler is removed once the future completes, so a later rewarded view cannot
          // complete this one.
          f.onComplete(_ => AdColony.OnV4VCResult -= videoResult);
          AdColony.ShowV4VC(false, id);
        });

        var onAvailabilityChange = new Subject<CacheResult>();
        AdColony.OnAdAvailabilityChange += (available, zoneId) =>
        {
          // Filters to the incentivized zone, mirroring the interstitial builder's filter on its
          // own id.
          if (zoneId == id) {
            onAvailabilityChange.push(availableToCacheResult(available: available));
          }
        };

        return rewardedFns(
          AdNetwork.AdColony, () => { },
          showRewarded, onAvailabilityChange, () => AdColony.IsV4VCAvailable(id)
        );
      },
      null
    );

    /// <summary>
    /// Maps availability true to Ad and false to Fail, e.g. an event (false, id) yields Fail.
    /// </summary>
    static CacheResult availableToCacheResult(bool available) =>
      available ? CacheResult.Ad : CacheResult.Fail;
  }
}
