namespace com.beltelor.LORVARELLib.Functional {
  /// <summary>The type with one value, <see cref="F.unit"/>: for events that carry no data.</summary>
  public struct Unit {
    public override string ToString() => "()";
  }
}
