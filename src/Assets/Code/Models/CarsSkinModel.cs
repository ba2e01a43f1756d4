using com.beltelor.LORVARELLib.Reactive;

namespace Assets.Code.Models {
  /// <summary>A car skin the player can pick, and whether it is unlocked.</summary>
  public class CarsSkinModel {
    public readonly CarSkin prefab;
    public readonly IRxVal<bool> isUnlocked;

    public CarsSkinModel(CarSkin prefab, IRxVal<bool> isUnlocked) {
      this.prefab = prefab;
      this.isUnlocked = isUnlocked;
    }
  }
}
