using System.Collections.Immutable;
using Assets.Code.Screens.enums;

namespace Assets.Code.Configuration.Serializable {
  /// <summary>Seconds before the rate-us prompt.</summary>
  public class RateUsData {
    public readonly float delayTime;
    public RateUsData(float delayTime) { this.delayTime = delayTime; }
  }

  public class PlayButtonPosNew {
    public readonly float right, top, scale;

    public PlayButtonPosNew(float right, float top, float scale) {
      this.right = right;
      this.top = top;
      this.scale = scale;
    }
  }

  public class GeneralGameSettings {
    public readonly bool showBannerOnAllScreens, moreGamesOnStartScreenEnabled, rateUsOnStartScreenEnabled;
    public readonly ImmutableArray<ScreensEnum> showBannerScreens, offerWallScreens, offerWallEnabledScreens;

    public GeneralGameSettings(
      bool showBannerOnAllScreens, ImmutableArray<ScreensEnum> showBannerScreens,
      ImmutableArray<ScreensEnum> offerWallScreens, ImmutableArray<ScreensEnum> offerWallEnabledScreens,
      bool moreGamesOnStartScreenEnabled, bool rateUsOnStartScreenEnabled
    ) {
      this.showBannerOnAllScreens = showBannerOnAllScreens;
      this.showBannerScreens = showBannerScreens;
      this.offerWallScreens = offerWallScreens;
      this.offerWallEnabledScreens = offerWallEnabledScreens;
      this.moreGamesOnStartScreenEnabled = moreGamesOnStartScreenEnabled;
      this.rateUsOnStartScreenEnabled = rateUsOnStartScreenEnabled;
    }
  }

  /// <summary>At which level load the lorvarel config and the lorvarel ads come.</summary>
  public class InitGameSettings {
    public readonly uint lorvarelConfigAtNthLevelLoad, lorvarelAdsAtNthLevelLoad;

    public InitGameSettings(uint lorvarelConfigAtNthLevelLoad, uint lorvarelAdsAtNthLevelLoad) {
      this.lorvarelConfigAtNthLevelLoad = lorvarelConfigAtNthLevelLoad;
      this.lorvarelAdsAtNthLevelLoad = lorvarelAdsAtNthLevelLoad;
    }
  }
}
