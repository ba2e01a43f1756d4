/*
 * Registers an Android-only ad provider that shows Supersonic rewarded videos as interstitials.
 * Init starts the agent and wraps the Supersonic config. Building the interstitial functions first
 * initializes rewarded video with the configured app key; after that, each show call plays the
 * configured video if one is available.
 */
using com.beltelor.LORVARELLib.Concurrent;
using UnityEngine;
using com.beltelor.LORVARELLib.Functional;

namespace com.beltelor.LORVARELGame.AdNetworks {
  class SupersonicVideoAdNet : AdNetworkProviderHelpers {
    const AdNetwork NETWORK = AdNetwork.SupersonicVideo;

    public static readonly AdNetworkProvider.IFactory factory =
      new AdNetworkProvider.Factory<SupersonicFactoryData>(
        NETWORK, new RuntimePlatform[] { RuntimePlatform.Android },
        initData => {
          var cfg = initData.cfg;
          SupersonicAdNetHelpers.startAgent.getM();
          return createData(new SupersonicFactoryData(cfg.supersonic));
        },
        null,
        data => {
          SupersonicAdNetHelpers.initializeRewardedVideo.run(data.cfg.appKey);

          return new InterstitialFns(
            NETWORK, new RefreshInterstitialFn(() => { }),
            new ShowInterstitialFn(() => {
              // The future resolves at once with whether a video was started, not when it
              // finishes; false means none was available.
              if (Supersonic.Agent.isRewardedVideoAvailable()) {
                Supersonic.Agent.showRewardedVideo(data.cfg.videoName);
                return Future.successful(true);
              }
              return Future.successful(false);
            })
          );
        },
        null,
        null
      );
  }
}
