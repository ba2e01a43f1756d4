using Assets.Code.Models;
using Assets.Code.UI;
using com.beltelor.LORVARELLib.Extensions;
using UnityEngine;

namespace Assets.Code {
  /// <summary>A car's button in the car select screen.</summary>
  public class CarButton : MonoBehaviour {
    public UIDownScale uiDownScale => gameObject.EnsureComponent<UIDownScale>();

    /// <summary>Shows a copy of the car's prefab on the button.</summary>
    protected void setCar(CarSkin car) => Instantiate(car).transform.SetParent(transform, false);
  }
}
