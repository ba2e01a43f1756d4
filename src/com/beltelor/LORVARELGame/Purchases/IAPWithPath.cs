/*
 * Pairs an IAP with a string path; the struct holds no logic.
 */
namespace com.beltelor.LORVARELGame.Purchases {
  public struct IAPWithPath {
    public readonly string path;
    public readonly IAP iap;

    public IAPWithPath(string path, IAP iap) { this.path = path; this.iap = iap; }
  }
}
