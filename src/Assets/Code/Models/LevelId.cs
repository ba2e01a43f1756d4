namespace Assets.Code.Models {
  /// <summary>A level of a world, by its index there.</summary>
  public struct LevelId {
    public readonly int index;

    public LevelId(int index) { this.index = index; }
  }
}
