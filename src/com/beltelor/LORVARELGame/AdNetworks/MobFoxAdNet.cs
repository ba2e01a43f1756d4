/*
 * Connects an Android banner and interstitial ad network to the game's ad provider framework
 * through Java objects made with AndroidJavaObject. The init step creates one banner listener,
 * optionally attaches logging to it, registers debug-console commands and packs the config and
 * that listener into FactoryData. The banner and interstitial steps receive that data, subscribe
 * to listener events and turn them into CacheResult pushes for bannerFns and interstitialFns. The
 * Java-facing classes at the end hold the SDK ad objects and relay its callbacks to C# events.
 */
using System;
using com.beltelor.LORVARELGame.Configuration;
using com.beltelor.LORVARELLib.Android.Ads;
using com.beltelor.LORVARELLib.Android.Bindings.java.lang;
using com.beltelor.LORVARELLib.Components.DebugConsole;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Logger;
using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;
using AndroidActivity = com.beltelor.LORVARELLib.Android.AndroidActivity;

namespace com.beltelor.LORVARELGame.AdNetworks {
  public class MobFoxAdNet : AdNetworkProviderHelpers {
    const AdNetwork NETWORK = AdNetwork.MobFox;

    /// <summary>
    /// Registered for Android only; the banner and interstitial lambdas get the FactoryData that
    /// the init lambda returns.
    /// </summary>
    public static readonly AdNetworkProvider.IFactory factory = new AdNetworkProvider.Factory<FactoryData>(
      NETWORK, new[] { RuntimePlatform.Android },
      initData => {
        var mobCfg = initData.cfg.mobFox;
        // This single listener goes to the framework banner and to every banner created from the
        // debug console, so the handlers added in createBannerFns also receive events from debug
        // banners.
        var bannerListener = new MobFoxBannerAdListener();
        // The flag is read once, here, so turning logging on later adds no handlers to this
        // listener.
        if (LORVARELGame.adNetworkLogging.value) {
          bannerListener.noFill += logger0(NETWORK, $"{nameof(bannerListener)}#noFill");
          bannerListener.clicked += logger0(NETWORK, $"{nameof(bannerListener)}#clicked");
          bannerListener.closed += logger0(NETWORK, $"{nameof(bannerListener)}#closed");
          bannerListener.loaded += logger0(NETWORK, $"{nameof(bannerListener)}#loaded");
          bannerListener.finished += logger0(NETWORK, $"{nameof(bannerListener)}#finished");
          bannerListener.failed += loggerAct<string>(NETWORK, $"{nameof(bannerListener)}#failed");
        }
        // Runs on every console show, and each show builds a new interstitial with its own
        // listener, separate from the one createInterstitialFns uses.
        DConsole.instance.onShow += dc => {
          var registrar = dc.registrarFor(NETWORK.ToString());

          var interstitial = new MobFoxInterstitial(mobCfg, createInterstitialListener());
          registrar.register("Load interstitial", interstitial.load);
          registrar.register("Show interstitial", interstitial.show);

          var isTopBanner = Ref.a(false);
          registrar.registerToggle("top banner", isTopBanner);

          // has reads banner when it is called, so the show and hide commands act on whichever
          // banner was created last.
          var banner = F.none<MobFoxBanner>();
          
          HasObjFn<MobFoxBanner> has = () => banner;
          // isTopBanner is read when the command runs, so the toggle must be set before the banner
          // is created.
          registrar.register(
            "Create banner",
            () => banner = new MobFoxBanner(mobCfg, bannerListener, isTopBanner.value).some()
          );
          registrar.register<MobFoxBanner>("Show banner", has, b => b.setVisibility(true));
          registrar.register<MobFoxBanner>("Hide banner", has, b => b.setVisibility(false));
        };
        var data = new FactoryData(mobCfg, bannerListener);
        return createData(data);
      },
      createBannerFns: _ => {
        var bannerLoaded = new Subject<CacheResult>();
        var banner = _.data.mobFoxCfg.createBanner(_.data.bannerAdListener);
        // While the banner is visible, the three handlers below forward nothing, so only load,
        // failure and no-fill results that arrive while it is hidden reach bannerLoaded.
        bool isShowing = false;
        _.data.bannerAdListener.loaded += () => { if (!isShowing) bannerLoaded.push(CacheResult.Loaded); };
        _.data.bannerAdListener.failed += err => { if (!isShowing) bannerLoaded.push(CacheResult.Failed); };
        _.data.bannerAdListener.noFill += () => { if (!isShowing) bannerLoaded.push(CacheResult.NoFill); };
        return bannerFns(
          NETWORK, banner.load, bannerLoaded,
          show: () => {
            banner.setVisibility(true);
            isShowing = true;
          },
          hide: () => {
            // Clearing the flag lets the next load's result be forwarded again.
            banner.setVisibility(false);
            isShowing = false;
          }
        );
      },
      createInterstitialFns: data => {
        var cacheResult = new Subject<CacheResult>();
        // A fresh listener keeps these results apart from the debug-console interstitial; only
        // loaded and failed are mapped, because the interstitial listener has no no-fill event.
        var listener = createInterstitialListener();
        listener.loaded += () => cacheResult.push(CacheResult.Loaded);
        listener.failed += _ => cacheResult.push(CacheResult.Failed);
        // The ad object is constructed as soon as these fns are created and is wrapped in a future
        // only so it can be chained with the delay.
        var fInterstitial = Future.successful(new MobFoxInterstitial(data.mobFoxCfg, listener));
        // https://developers.mobfox.com/blog/mobfox-sdk-interstitial-ad-format/
        // SDK has to wait for a second for the ad to load, otherwise it fails to show the ad
        const int WAIT_FOR_AD_TO_LOAD_BEFORE_LOADING_SECONDS = 1;
        // Completes one second later with the same ad, and both load and show go through
        // onComplete on it, so every call uses this one instance and none reaches it before the
        // delay.
        var interstitial =
          fInterstitial
            .flatMap(ad => 
              Future.delay(WAIT_FOR_AD_TO_LOAD_BEFORE_LOADING_SECONDS.second(), F.unit)
                .map(_ => ad)
            );
        return interstitialFns(
          NETWORK,
          load: () => interstitial.onComplete(ad => ad.load()),
          show: _ => interstitial.onComplete(ad => ad.show()),
          cacheResult: cacheResult
        );
      }
    );

    /// <summary>
    /// Each call returns a new listener, and logging is attached only if the flag is on at that
    /// moment.
    /// </summary>
    public static MobFoxInterstitialAdListener createInterstitialListener() {
      var interstitialListener = new MobFoxInterstitialAdListener();
      if (LORVARELGame.adNetworkLogging.value) {
        interstitialListener.loaded += logger0(NETWORK, $"{nameof(interstitialListener)}#loaded");
        interstitialListener.clicked += logger0(NETWORK, $"{nameof(interstitialListener)}#clicked");
        interstitialListener.closed += logger0(NETWORK, $"{nameof(interstitialListener)}#closed");
        interstitialListener.failed += loggerAct<string>(NETWORK, $"{nameof(interstitialListener)}#failed");
        interstitialListener.finished += logger0(NETWORK, $"{nameof(interstitialListener)}#finished");
      }
      return interstitialListener;
    }

    struct FactoryData {
      public readonly MobFoxCfg mobFoxCfg;
      public readonly MobFoxBannerAdListener bannerAdListener;

      public FactoryData(MobFoxCfg mobFoxCfg, MobFoxBannerAdListener bannerAdListener) {
        this.mobFoxCfg = mobFoxCfg;
        this.bannerAdListener = bannerAdListener;
      }
    }
  }

  /// <summary>
  /// The field is assigned inside the runOnUI action rather than in the constructor body, so load
  /// and show also reach it through runOnUI.
  /// </summary>
  public class MobFoxInterstitial {
    AndroidJavaObject interstitial;

    public MobFoxInterstitial(MobFoxCfg cfg, MobFoxInterstitialAdListener listener) {
      AndroidActivity.runOnUI(() => {
        interstitial = new AndroidJavaObject(
          "com.mobfox.sdk.interstitialads.InterstitialAd",
          AndroidActivity.current.java
        );
        interstitial.Call("setListener", listener);
        interstitial.Call("setInventoryHash", cfg.propertyId);
      });
    }

    public void show() { AndroidActivity.runOnUI(() => interstitial.Call("show")); }
    public void load() { AndroidActivity.runOnUI(() => interstitial.Call("load")); }
  }

  /// <summary>
  /// Raises C# events for the Java interstitial callbacks, and its method names mirror the Java
  /// interface named in the base call.
  /// </summary>
  public class MobFoxInterstitialAdListener : BaseAdListener {
    public event Act<string> failed;
    public event Action finished;
    public event Action loaded;
    public event Action closed;
    public event Action clicked;
    public event Action shown;

    public MobFoxInterstitialAdListener() : base("com.mobfox.sdk.interstitialads.InterstitialAdListener") { }

    public void onInterstitialLoaded(AndroidJavaObject a) { invoke(() => loaded); }
    public void onInterstitialFailed(AndroidJavaObject a, AndroidJavaObject exception) {
      // The Java exception is wrapped in Throwable, and handlers receive only its message.
      invoke(() => failed, new Throwable(exception).message); 
    }
    public void onInterstitialClosed(AndroidJavaObject a) { invoke(() => closed); }
    public void onInterstitialFinished() { invoke(() => finished); }
    public void onInterstitialClicked(AndroidJavaObject a) { invoke(() => clicked); }
    public void onInterstitialShown(AndroidJavaObject a) { invoke(() => shown); }
  }

  /// <summary>
  /// Builds a custom Java banner from the activity, the listener, the property id, the configured
  /// width and height and the isTopBanner flag, then hands it to StandardBanner.
  /// </summary>
  public class MobFoxBanner : StandardBanner {
    public MobFoxBanner(MobFoxCfg cfg, MobFoxBannerAdListener listener, bool isTopBanner) : 
      base(new AndroidJavaObject("com.beltelor.mobfox.LORVARELBanner",
        AndroidActivity.current.java,
        listener,
        cfg.propertyId, cfg.bannerSize.width, cfg.bannerSize.height,
        isTopBanner
      )) {}
  }

  /// <summary>
  /// Unlike the interstitial listener it exposes noFill, which createBannerFns maps to
  /// CacheResult.NoFill.
  /// </summary>
  public class MobFoxBannerAdListener : BaseAdListener {
    public event Act<string> failed;
    public event Action finished;
    public event Action loaded;
    public event Action closed;
    public event Action clicked;
    public event Action noFill;

    public MobFoxBannerAdListener() : base("com.mobfox.sdk.bannerads.BannerListener") { }

    public void onBannerLoaded(AndroidJavaObject a) { invoke(() => loaded); }
    public void onBannerError(AndroidJavaObject a, AndroidJavaObject exception) {
      invoke(() => failed, new Throwable(exception).message);
    }
    public void onBannerClosed(AndroidJavaObject a) { invoke(() => closed); }
    public void onBannerFinished() { invoke(() => finished); }
    public void onBannerClicked(AndroidJavaObject a) { invoke(() => clicked); }
    public void onNoFill(AndroidJavaObject a) { invoke(() => noFill); }
  }
}
