/*
 * Connects an Android interstitial network, reached through a custom Java bridge class, to the
 * game's ad provider framework. Init sets up the bridge once, creates one C# listener with its
 * Java handler, registers console commands and forwards displayed and closed events to
 * FactoryData.interstitial. The interstitial step turns listener events into CacheResult pushes,
 * and it holds a Loaded result back until SHOW_AD_EVERY has passed since the last show. Each load
 * and show passes the same Java handler, so callbacks come back to the shared listener.
 */
using System;
using com.beltelor.LORVARELLib.Android;
using com.beltelor.LORVARELLib.Android.Ads;
using com.beltelor.LORVARELLib.Android.Bindings;
using com.beltelor.LORVARELLib.Components.DebugConsole;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Logger;
using com.beltelor.LORVARELLib.Reactive;
using JetBrains.Annotations;
using UnityEngine;

namespace com.beltelor.LORVARELGame.AdNetworks {
// https://ogury.co/fan/ogury-android-sdk-documentation/

  class OGuryAdNet : AdNetworkProviderHelpers {
    public const AdNetwork NETWORK = AdNetwork.OGury;
    /// <summary>
    /// This is the minimum gap between a show and the next Loaded report, and it is applied in the
    /// adLoaded handler below.
    /// </summary>
    static readonly Duration SHOW_AD_EVERY = 55.seconds();

    public static readonly AdNetworkProvider.IFactory factory = new AdNetworkProvider.Factory<FactoryData>(
      NETWORK, new[] { RuntimePlatform.Android },
      initData => {
        // The first access runs the bridge's one-time Java setup, and later accesses reuse the
        // same instance.
        var ogury = OGuryBridge.init.get;

        var listener = new OGuryIAdHandlerBridge();
        // The Java handler wraps this C# listener, so Java callbacks arrive as its events.
        var javaListener = OGuryBridge.createAdHandler(listener);
        if (LORVARELGame.adNetworkLogging.value) {
          listener.adDisplayed += logger0(NETWORK, "adDisplayed");
          listener.adAvailable += logger0(NETWORK, "adAvailable");
          listener.adClosed += logger0(NETWORK, "adClosed");
          listener.adError += loggerAct<int>(NETWORK, "adError");
          listener.adLoaded += logger0(NETWORK, "adLoaded");
          listener.adNotAvailable += logger0(NETWORK, "adNotAvailable");
        }

        // Console commands use the same Java handler, so a console load or show also triggers the
        // provider's cacheResult handlers.
        DConsole.instance.onShow += dc => {
          var registrar = dc.registrarFor(NETWORK.ToString());
          registrar.register("load", () => ogury.load(javaListener));
          registrar.register("can show?", () => ogury.canShow);
          registrar.register("show", () => ogury.show(javaListener));
        };

        var data = new FactoryData(listener, javaListener, ogury);

        // These pushes feed the subscriber that show registers on data.interstitial.
        listener.adDisplayed += () => data.interstitial.shown.push(F.unit);
        listener.adClosed += () => data.interstitial.closed.push(F.unit);

        return createData(data);
      },
      createInterstitialFns: data => {
        var cacheResult = new Subject<CacheResult>();
        // It is set on each show and never cleared, and None means there has been no show yet, so
        // the first load reports at once.
        Option<DateTime> lastShown = Option<DateTime>.None;

        var listener = data.listener;
        // For example, a load finishing 20 s after a show gives diff 20 s and shouldWait 35 s, so
        // Loaded is pushed 35 s later, while a load 60 s after a show gives shouldWait -5 s and is
        // pushed at once.
        listener.adLoaded += () => {
          if (lastShown.isNone) cacheResult.push(CacheResult.Loaded);
          else {
            var now = DateTime.Now;
            
            // This is reached only in the else branch, where lastShown is Some.
            var diff = (now - lastShown.__unsafeGetValue).toDuration();
            var shouldWait = SHOW_AD_EVERY - diff;
            if (shouldWait <= 0.millis())
              cacheResult.push(CacheResult.Loaded);
            else {
              if (Log.isDebug) Log.rdebug($"Delaying push of {nameof(OGuryAdNet)} ad fetch for {shouldWait}.");
              // The ad has already loaded, so only the report to the framework is delayed.
              ASync.WithDelay(
                shouldWait,
                () => {
                  if (Log.isDebug) Log.rdebug($"Pushing delayed {nameof(OGuryAdNet)} ad fetch.");
                  cacheResult.push(CacheResult.Loaded);
                }
              );
            }
          }
        };
        // The error code is dropped, and any error becomes Failed.
        listener.adError += _ => cacheResult.push(CacheResult.Failed);
        listener.adNotAvailable += () => cacheResult.push(CacheResult.NoFill);
        var javaListener = data.javaListener;
        var ogury = data.ogury;
        return interstitialFns(
          NETWORK,
          load: () => ogury.load(javaListener),
          show: _ => {
            // The caller is subscribed before the SDK show so that events from this show reach it,
            // and lastShown is stamped before the show call.
            data.interstitial.subscribe(_);
            lastShown = DateTime.Now.some();
            ogury.show(javaListener);
          },
          cacheResult: cacheResult,
          isVideoOnly: () => false
        );
      }
    );

    /// <summary>
    /// interstitial is built in the constructor, then the init handlers push into it and show
    /// subscribes callers to it.
    /// </summary>
    struct FactoryData {
      public readonly OGuryIAdHandlerBridge listener;
      public readonly OGuryAdHandlerBridge javaListener;
      public readonly OGuryBridge ogury;

      public readonly SingleSubscriberAdEventListeners interstitial;

      public FactoryData(
        OGuryIAdHandlerBridge listener, OGuryAdHandlerBridge javaListener,
        OGuryBridge ogury
      ) {
        this.listener = listener;
        this.javaListener = javaListener;
        this.ogury = ogury;
        
        interstitial = new SingleSubscriberAdEventListeners();
      }
    }
  }

  /// <summary>
  /// Java callback target for the interface named in the base call, whose private methods are
  /// invoked from the Java side rather than from C#.
  /// </summary>
  class OGuryIAdHandlerBridge : BaseAdListener {
    public OGuryIAdHandlerBridge() : base("com.beltelor.ogury.IAdHandlerBridge") { }
    public event Action adAvailable;
    public event Action adNotAvailable;
    public event Action adLoaded;
    public event Action adClosed;
    public event Action adDisplayed;
    public event Act<int> adError;

    [UsedImplicitly]
    void onAdAvailable() { invoke(() => adAvailable); }
    [UsedImplicitly]
    void onAdNotAvailable() { invoke(() => adNotAvailable); }
    [UsedImplicitly]
    void onAdLoaded() { invoke(() => adLoaded); }
    [UsedImplicitly]
    void onAdClosed() { invoke(() => adClosed); }
    [UsedImplicitly]
    void onAdError(int errorCode) { invoke(() => adError, errorCode); }
    [UsedImplicitly]
    void onAdDisplayed() { invoke(() => adDisplayed); }
  }

  /// <summary>
  /// Typed wrapper around the Java handler that is passed back into load and show.
  /// </summary>
  class OGuryAdHandlerBridge : Binding {
    public OGuryAdHandlerBridge(AndroidJavaObject java) : base(java) { }
  }

  /// <summary>
  /// The private constructor means instances come only from init.
  /// </summary>
  class OGuryBridge {
    OGuryBridge() { }

    static readonly AndroidJavaClass java =
      new AndroidJavaClass("com.beltelor.ogury.OGuryBridge");

    /// <summary>
    /// init and then sendEulaAccepted run on the Java class once, on the first get.
    /// </summary>
    public static readonly LazyVal<OGuryBridge> init = F.lazy(() => {
      java.CallStatic("init");
      java.CallStatic("sendEulaAccepted");
      return new OGuryBridge();
    });

    /// <summary>
    /// Asks the Java bridge to build a handler around the C# listener, then wraps the returned
    /// object.
    /// </summary>
    public static OGuryAdHandlerBridge createAdHandler(OGuryIAdHandlerBridge handler) => 
      new OGuryAdHandlerBridge(java.csjo("createAdHandler", handler));

    public void load(OGuryAdHandlerBridge handler) => java.CallStatic("load", handler.java);
    public bool canShow => java.CallStatic<bool>("canShow");
    public void show(OGuryAdHandlerBridge handler) => java.CallStatic("show", handler.java);
  }
}
