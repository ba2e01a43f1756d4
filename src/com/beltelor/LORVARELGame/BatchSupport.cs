/*
 * BatchCfg carries the per-platform API keys and the callbacks to run around start, and
 * BatchSupport.init returns the operations object. In the code shown, init ignores its config and
 * always returns the single FakeBatchOps instance, whose redeemCode only logs.
 */
using com.beltelor.LORVARELGame;
using com.beltelor.LORVARELLib.Functional;
using static com.beltelor.LORVARELLib.Logger.Log;

namespace com.beltelor.LORVARELGame {
  public struct BatchCfg {
    public readonly string androidApiKey;
    public readonly string iosApiKey;
    public readonly SetupCallbacks setupCallbacks;

    public BatchCfg(
      string androidApiKey, string iosApiKey, SetupCallbacks setupCallbacks
    ) {
      this.androidApiKey = androidApiKey;
      this.iosApiKey = iosApiKey;
      this.setupCallbacks = setupCallbacks;
    }

    public override string ToString() {
      return $"Batch[{
        nameof(androidApiKey)}: {androidApiKey}, {
        nameof(iosApiKey)}: {iosApiKey}, {
        nameof(setupCallbacks)}: {setupCallbacks}]";
    }

    public struct SetupCallbacks {
      /// <summary>
      /// Both callbacks do nothing, for callers that need no setup hooks.
      /// </summary>
      public static readonly SetupCallbacks empty = new SetupCallbacks(
        _ => {}, _ => {}
      );

      public Act<Unit> beforeStart;
      public Act<Unit> afterStart;

      public SetupCallbacks(Act<Unit> beforeStart, Act<Unit> afterStart) {
        this.beforeStart = beforeStart;
        this.afterStart = afterStart;
      }
    }
  }

  public static class BatchSupport {
    public static BatchOps init(BatchCfg config) {
      return FakeBatchOps.instance;
    }
  }

  class FakeBatchOps : BatchOps {
    public static readonly FakeBatchOps instance = new FakeBatchOps();

    FakeBatchOps() {}

    public void redeemCode(string code) {
      // The code is only logged, and only when warn level is on; nothing else happens to it.
      if (isWarn) warn($"{nameof(FakeBatchOps)}: {nameof(redeemCode)}({code})");
    }
  }
}
