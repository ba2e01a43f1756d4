using com.beltelor.LORVARELGame.Logging;

namespace com.beltelor.LORVARELGame.Analytics {
  /// <summary>The maker's analytics service; whoever uses it is handed an implementation.</summary>
  public interface LORVARELAnalytics {
    void report(AE_OnTrigger evt);
  }
}
