using com.beltelor.LORVARELGame.Purchases;
using UnityEngine;

namespace Assets.Code.Models {
  /// <summary>The root of a car skin's prefab, holding the purchase that unlocks it.</summary>
  public class CarSkin : MonoBehaviour {
    public IAP iapData;
  }
}
