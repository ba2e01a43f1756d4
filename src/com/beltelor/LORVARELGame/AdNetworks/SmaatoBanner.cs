/*
 * Shows an Android banner through the Smaato Unity plugin. The constructor configures and loads
 * the banner on the UI thread, then hides it. show and hide toggle both the plugin view and its
 * parent Android view.
 */
using System;
using com.beltelor.LORVARELGame.Configuration;
using com.beltelor.LORVARELLib.Android;
using UnityEngine;

namespace com.beltelor.LORVARELGame.AdNetworks {
  public class SmaatoBanner {
    const int LEADERBOARD = 2;
    const int BANNER_320_50 = 0;
    const int POS_TOP = 0;
    const int POS_BOT = 1;

    AndroidJavaObject parentView;

    /// <summary>
    /// Tablets get the leaderboard size, other devices 320x50; type picks top or bottom placement.
    /// parentView is set inside this UI-thread callback, and show and hide depend on it.
    /// </summary>
    public SmaatoBanner(SmaatoCfg cfg, BannerCfg.Type type) {
      AndroidActivity.runOnUI(() => {
        SomaUnityPlugin.initBannerView(
          cfg.publisherId, cfg.bannerAdSpaceId, AdNetworkProviderHelpers.isTablet ? LEADERBOARD : BANNER_320_50,
          type == BannerCfg.Type.TOP ? POS_TOP : POS_BOT
        );

        // Reads the plugin's static banner view to reach its parent view, which show and hide
        // change.
        var mBannerViewStatic = new AndroidJavaClass("com.smaato.soma.SomaUnityPlugin").GetStatic<AndroidJavaObject>("mBannerView");
        parentView = Droid.cjo(mBannerViewStatic, "getParent");

        mBannerViewStatic.Call("setScalingEnabled", false);

        SomaUnityPlugin.setAdType(convert(cfg.bannerType));
          
        cfg.bannerSearchQuery.each(SomaUnityPlugin.setSearchQuery);
        cfg.bannerKeywordList.each(SomaUnityPlugin.setKeywordList);
        
        SomaUnityPlugin.setCOPPA(cfg.bannerEnableCoppa);
        SomaUnityPlugin.setLocationUpdateEnabled(cfg.locationUpdate);

        SomaUnityPlugin.asyncLoadNewBanner();
        // The banner loads hidden and stays that way until show is called.
        hide();
      });
    }

    public void hide() {
      AndroidActivity.runOnUI(() => {
        SomaUnityPlugin.hideView();
        parentView.Call("setVisibility", 8 /* gone */);
      });
    }

    public void show() {
      AndroidActivity.runOnUI(() => {
        parentView.Call("setVisibility", 0 /* visible */);
        SomaUnityPlugin.showView();
      });
    }

    /// <summary>
    /// Maps the config banner type to the plugin's integer codes, ALL 0 through TEXT 3; any other
    /// value throws.
    /// </summary>
    static int convert(SmaatoCfg.BannerType type) {
      switch (type) {
        case SmaatoCfg.BannerType.ALL: return 0;
        case SmaatoCfg.BannerType.IMAGE: return 1;
        case SmaatoCfg.BannerType.RICH_MEDIA: return 2;
        case SmaatoCfg.BannerType.TEXT: return 3;
        default: throw new ArgumentException($"Unknown banner type: {type}");
      }
    }
  }
}
