/*
 * Reads the "game" subtree of the root configuration and turns each named sub-config into a typed
 * settings object held in a readonly field. The constructor assigns gameSettingsRoot first because
 * every later lookup reads from it, then builds the rate-us, play-button, general and init
 * settings in turn. Screen lists go through a parser that reads a string and then resolves it to a
 * ScreensEnum.
 */
using Assets.Code.Configuration.Serializable;
using Assets.Code.Screens.enums;
using System.Collections.Immutable;
using com.beltelor.LORVARELLib.Configuration;
using com.beltelor.LORVARELLib.Configuration.Yaml;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Functional;
namespace Assets.Code.Configuration {
public abstract class GameConfigBase {
  public readonly RateUsData rateUs;
  public readonly PlayButtonPosNew playButtonPosNew;
  public readonly GeneralGameSettings general;
  public readonly InitGameSettings init;
  public readonly IConfig gameSettingsRoot;

  protected GameConfigBase(IConfig rootConfig) {
    gameSettingsRoot = rootConfig.getSubConfig("game");

    rateUs = gameSettingsRoot.getSubConfig("rate-us").mapVal(cfg =>
      new RateUsData(
        delayTime: cfg.getFloat("delay-time")
      )
    );

    playButtonPosNew = gameSettingsRoot.getSubConfig("play-button-position").mapVal(cfg =>
      new PlayButtonPosNew(
        right: cfg.getFloat("right"),
        top: cfg.getFloat("top"),
        scale: cfg.getFloat("scale")
      )
    );

    // The string parse runs first, and flatMap passes its result on to the screen-name lookup.
    var screensParser = new Config.Parser<ScreensEnum>((object o) => Config.stringParser(o).flatMap(ScreenEnum2.getEnumFromScreenName));

    // Some keys differ from their parameter names: showBannerOnAllScreens reads
    // "always-refresh-banner", and offerWallScreens reads "show-no-ads-screens".
    general = gameSettingsRoot.getSubConfig("general-settings").mapVal(cfg => new GeneralGameSettings(
      showBannerOnAllScreens: cfg.getBool("always-refresh-banner"),
      showBannerScreens: cfg.getList("show-banner-screens", screensParser).ToImmutableArray(),
      offerWallScreens: cfg.getList("show-no-ads-screens", screensParser).ToImmutableArray(),
      offerWallEnabledScreens: cfg.getList("show-offerwall-screens", screensParser).ToImmutableArray(),
      moreGamesOnStartScreenEnabled: cfg.getBool("start-screen.more-games-enabled"),
      rateUsOnStartScreenEnabled: cfg.getBool("start-screen.rate-us-enabled")
    ));

    // The first argument is positional and takes the "lorvarel-config-at-nth-level-load" value.
    init = gameSettingsRoot.getSubConfig("init").mapVal(cfg =>
      new InitGameSettings(
        cfg.getUInt("lorvarel-config-at-nth-level-load"),
        lorvarelAdsAtNthLevelLoad: cfg.getUInt("lorvarel-ads-at-nth-level-load")
      )
    );
  }

  /// <summary>
  /// Only rateUs, playButtonPosNew and general are printed, joined with no separator between them.
  /// </summary>
  public override string ToString() {
    return
      "GameConfig[" +
      $"{nameof(rateUs)}: {rateUs}" +
      $"{nameof(playButtonPosNew)}: {playButtonPosNew}" +
      $"{nameof(general)}: {general}" +
      "]";
  }
}
}
