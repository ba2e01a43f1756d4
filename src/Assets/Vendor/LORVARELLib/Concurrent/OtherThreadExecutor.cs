using System;

namespace Assets.Vendor.LORVARELLib.Concurrent {
  /// <summary>Work run elsewhere that reports through exactly one of the callbacks, possibly before execute returns.</summary>
  public interface OtherThreadExecutor<A> {
    void execute(Act<A> onSuccess, Act<Exception> onError);
  }
}
