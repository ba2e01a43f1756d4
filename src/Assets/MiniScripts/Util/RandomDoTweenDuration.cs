/*
 * On Awake, gives every listed DOTween animation its own random duration between from and to, both
 * inclusive.
 */
using DG.Tweening;
using JetBrains.Annotations;
using com.beltelor.LORVARELLib.Components.Interfaces;
using com.beltelor.LORVARELLib.validations;
using UnityEngine;

namespace Assets.MiniScripts.Util {
  class RandomDoTweenDuration : MonoBehaviour, IMB_Awake {
    [SerializeField, NotNull] DOTweenAnimation[] animations;
    [SerializeField] float from, to;

    public void Awake() {
      foreach (var anim in animations) {
        anim.duration = Random.Range(from, to);
      }
    }
  }
}
