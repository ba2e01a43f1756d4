/*
 * Supplies batch-game support as one shared instance of a class with a private constructor, so
 * every read of BatchGameSupport.instance returns the same object.
 */
using System.Collections.Immutable;
using Assets.Code.Models;
using Assets.Code.Screens.Factories;
using com.beltelor.GoogleAnalytics;
using com.beltelor.LORVARELGame;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;

namespace Assets.Code {
  public static class BatchGameSupport {
    public static IBatchGameSupport instance => FakeBatchGameSupport.instance;
  }
  
  class FakeBatchGameSupport : IBatchGameSupport {
    public static readonly FakeBatchGameSupport instance = new FakeBatchGameSupport();
    private FakeBatchGameSupport() {}

    /// <summary>
    /// Ignores every argument and returns an empty option, so no batch configuration is ever
    /// produced.
    /// </summary>
    public Option<BatchCfg> createBatchCfg(
      ImmutableArray<WorldModel> wModels, IRxRef<bool> batchUnlockedAll,
      IGAClient analytics, DialogFactory dialogFactory
    ) => F.none<BatchCfg>();
  }
}
