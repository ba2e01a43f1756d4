// Stand-in for Spine's Unity runtime: the skeleton component and its data asset, without rendering.
using UnityEngine;

namespace Spine.Unity {
  public class SkeletonDataAsset : ScriptableObject { }

  public class SkeletonAnimation : MonoBehaviour {
    public SkeletonDataAsset skeletonDataAsset;
  }
}
