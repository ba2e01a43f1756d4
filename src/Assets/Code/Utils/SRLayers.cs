namespace Assets.Code.Utils {
  /// <summary>The game's Unity layers (user layers start at 8).</summary>
  public enum SRLayers { Body = 8, Wheel = 9 }
}
