/*
 * Wraps the level finished screen: for each selected world it instantiates that world's finish
 * screen prefab, relays the screen's interstitial requests through its own subject, and passes
 * refresh data straight to the current screen.
 */
using Assets.Code.Models;
using Assets.Code.Screens.Forwarded;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;

namespace Assets.Code.Screens {
  public class LevelFinishedScreenForwarder : ScreenForwarder<LevelFinishedScreenBase> {
    /// <summary>
    /// Lives on the forwarder, so subscribers keep receiving requests after the inner screen is
    /// replaced.
    /// </summary>
    protected Subject<Unit> _showInterstitial = new Subject<Unit>();
    public IObservable<Unit> showInterstitial => _showInterstitial;

    /// <summary>
    /// Kept out of back navigation history.
    /// </summary>
    public override bool recordInHistory => false;

    protected override LevelFinishedScreenBase getScreen(WorldModel world) =>
      world.binding.finishScreenPrefab;

    protected override void initScreen() {
      currentScreen.showInterstitial.subscribe(_showInterstitial.push);
    }

    protected override string screenName => "Level Finished";

    public void refresh(
      LevelId levelId, LevelCompletedData data, Option<AdvancedLevelResult> advancedResult
    ) {
      currentScreen.refresh(levelId, data, advancedResult);
    }
  }
}
