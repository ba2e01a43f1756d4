/*
 * Spawns a random dirt prefab when any floating part of the play car splashes on something tagged
 * "mud", at most once per second.
 */
using System.Linq;
using Assets.Code.Screens;
using Assets.Code.Utils;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;

namespace Assets.Code.GamePlugins {
public class ScreenDirt : BaseGamePlugin {
  public GameObject[] dirtPrefabs;

  public float forceThreshold = 1;

  public override void init(WorldBinding world, PlayScreen playScreen) {
    BaseCar.joinObs(playScreen.car.GetComponentsInChildren<WaterFloatSimple>().Select(c => c.splash).ToArray())
    .filter(t => t.CompareTag("mud")).onceEvery(1f).subscribe(_ => spawn());
  }

  private void spawn() {
    // The picked value is used through each, so Instantiate runs only if a prefab was picked.
    var piece = dirtPrefabs.random();
    piece.each(go => {
      Object.Instantiate(go);
    });
  }
}
}
