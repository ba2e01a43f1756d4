using Assets.Code.Models;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;

namespace Assets.Code.Screens.Forwarded {
  /// <summary>
  /// A world's level finished screen. This base shows no result; subclasses show a level's result in
  /// refresh and push into _showInterstitial when an interstitial ad should be shown.
  /// </summary>
  public class LevelFinishedScreenBase : ForwardedScreen {
    public IObservable<Unit> showInterstitial => _showInterstitial;

    protected readonly Subject<Unit> _showInterstitial = new Subject<Unit>();

    public virtual void refresh(LevelId levelId, LevelCompletedData data, Option<AdvancedLevelResult> advancedResult) {}
  }
}
