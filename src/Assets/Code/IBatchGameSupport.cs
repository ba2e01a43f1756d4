using System.Collections.Immutable;
using Assets.Code.Models;
using Assets.Code.Screens.Factories;
using com.beltelor.GoogleAnalytics;
using com.beltelor.LORVARELGame;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;

namespace Assets.Code {
  /// <summary>The game's setup of the Batch push service; none where the game has none.</summary>
  public interface IBatchGameSupport {
    Option<BatchCfg> createBatchCfg(
      ImmutableArray<WorldModel> wModels, IRxRef<bool> batchUnlockedAll,
      IGAClient analytics, DialogFactory dialogFactory
    );
  }
}
