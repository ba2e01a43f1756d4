namespace com.beltelor.LORVARELLib.Functional {
  /// <summary>Exactly one of three kinds of value.</summary>
  public struct OneOf<A, B, C> {}
}
