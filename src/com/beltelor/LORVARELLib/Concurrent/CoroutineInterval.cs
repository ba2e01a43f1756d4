using System.Collections.Generic;
using com.beltelor.LORVARELLib.Data;

namespace com.beltelor.LORVARELLib.Concurrent {
  /// <summary>
  /// Progress from 0 to 1 over a duration, one step each time it moves on (once a frame in a
  /// coroutine); the last step is exactly 1.
  /// </summary>
  public class CoroutineInterval {
    readonly Duration duration;
    readonly TimeScale timeScale;

    public CoroutineInterval(Duration duration, TimeScale timeScale) {
      this.duration = duration;
      this.timeScale = timeScale;
    }

    public IEnumerator<Progress> GetEnumerator() {
      var start = timeScale.now();
      float p;
      do {
        var elapsed = timeScale.now() - start;
        p = elapsed >= duration.seconds ? 1 : elapsed / duration.seconds;
        yield return new Progress(p);
      } while (p < 1);
    }

    public struct Progress {
      public readonly float value;
      public Progress(float value) { this.value = value; }
    }
  }
}
