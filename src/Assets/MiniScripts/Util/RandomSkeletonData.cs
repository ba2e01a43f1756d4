/*
 * On Awake, assigns the SkeletonAnimation one of the listed skeleton data assets. The integer
 * Range excludes its upper bound, so the index stays within 0..Length-1.
 */
using Spine.Unity;
using com.beltelor.LORVARELLib.Components.Interfaces;
using com.beltelor.LORVARELLib.validations;
using UnityEngine;

namespace Assets.MiniScripts.Util {
  [RequireComponent(typeof(SkeletonAnimation))]
  internal class RandomSkeletonData : MonoBehaviour, IMB_Awake {
    [SerializeField, NonEmpty] SkeletonDataAsset[] dataAsset;

    public void Awake() {
      var skeletonAnimation = GetComponent<SkeletonAnimation>();
      skeletonAnimation.skeletonDataAsset = dataAsset[Random.Range(0, dataAsset.Length)];
    }
  }
}
