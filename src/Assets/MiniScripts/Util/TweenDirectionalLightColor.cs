/*
 * Lets TweenColorBase drive a Light: colours are written to and read from the light's colour.
 */
using UnityEngine;

namespace Assets.MiniScripts.Util {
  [RequireComponent(typeof(Light))]
  class TweenDirectionalLightColor : TweenColorBase<Light> {
    public override Color SetColor(Color color = new Color()) {
      component.color = color;
      return originalColor;
    }

    public override Color SetOriginalColor() {
      return component.color;
    }
  }
}
