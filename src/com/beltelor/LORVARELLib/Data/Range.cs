using System.Collections.Generic;

namespace com.beltelor.LORVARELLib.Data {
  /// <summary>The integers from <c>from</c> to <c>to</c>, both included.</summary>
  public struct Range {
    readonly int from, to;

    public Range(int from, int to) {
      this.from = from;
      this.to = to;
    }

    public IEnumerator<int> GetEnumerator() {
      for (var i = from; i <= to; i++) yield return i;
    }
  }
}
