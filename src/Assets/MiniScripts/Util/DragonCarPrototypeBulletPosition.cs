/*
 * Marker component that DragonCarPrototype finds to get its bullet spawn point.
 */
using UnityEngine;

namespace Assets.MiniScripts.Util {
  class DragonCarPrototypeBulletPosition : MonoBehaviour {

  }
}
