using System;
using System.Threading;
using com.beltelor.LORVARELLib.Functional;

namespace Assets.Vendor.LORVARELLib.Concurrent {
  public class SyncOtherThreadOp<A> {
    private readonly int timeoutMs;
    private readonly OtherThreadExecutor<A> executor;
    private readonly AutoResetEvent evt = new AutoResetEvent(false);
    private Exception completedException;
    private A result;

    public SyncOtherThreadOp(OtherThreadExecutor<A> executor, int timeoutMs = 1000) {
      this.executor = executor;
      this.timeoutMs = timeoutMs;
    }

    /// <summary>
    /// The callbacks may run before WaitOne; the auto-reset event stays signalled, so the wait
    /// still returns. An error of an earlier call is not thrown again.
    /// </summary>
    public A execute() {
      completedException = null;
      executor.execute(
        result => {
          this.result = result;
          evt.Set();
        },
        err => {
          completedException = err;
          evt.Set();
        }
      );
      if (!evt.WaitOne(timeoutMs))
        throw new TimeoutException($"Other thread operation did not finish in {timeoutMs}ms");
      if (completedException != null) throw completedException;
      return result;
    }
  }
}
