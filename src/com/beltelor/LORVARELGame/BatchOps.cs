namespace com.beltelor.LORVARELGame {
  /// <summary>The push service's operations.</summary>
  public interface BatchOps {
    void redeemCode(string code);
  }
}
