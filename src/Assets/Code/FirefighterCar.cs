/*
 * Adds firefighter controls to a car once initUI receives the play UI. Pressing and releasing the
 * water control turns the child cannon on and off. The monkey button spawns a random monkey prefab
 * at an offset from the body. Update copies the cannon's target state to the UI, so initUI must
 * run before it.
 */
using AdvancedInspector;
using Assets.Code.Firefighters;
using Assets.Code.Screens.PlayUI;
using com.beltelor.LORVARELLib.Components;
using com.beltelor.LORVARELLib.Components.Interfaces;
using com.beltelor.LORVARELLib.Extensions;
using UnityEngine;

namespace Assets.Code {
  class FirefighterCar : Car, IMB_Update {
    [Group("Firefighter stuff", 1)]
    public GameObject[] monkeys;
    [Group("Firefighter stuff")]
    public float monkeySpawnDelay = 1f;
    [Group("Firefighter stuff")]
    public Vector3 mokeySpawnOffset;
    private float lastSpawnTime = -1f;
    private FirefighterPlayUI uiBinding;
    private FirefighterCannon cannon;

    public void initUI(FirefighterPlayUI uiBinding) {
      this.uiBinding = uiBinding;
      var waterPointerForwarder = uiBinding.water.gameObject.EnsureComponent<UIDownUpForwarder>();
      cannon = GetComponentInChildren<FirefighterCannon>();
      cannon.init(body);
      waterPointerForwarder.onUp.subscribe(_ => cannon.enableCannon(false));
      waterPointerForwarder.onDown.subscribe(_ => cannon.enableCannon(true));
      uiBinding.monkey.onClick.subscribe(_ => {
        if(!cannon.activeTarget) return;
        // With the defaults, lastSpawnTime of -1 plus a delay of 1 gives 0, so a click at time 0
        // passes and later clicks need a full second gap.
        if(Time.time < lastSpawnTime + monkeySpawnDelay) return;
        lastSpawnTime = Time.time;
        var position = body.transform.position + mokeySpawnOffset;
        GameObject.Instantiate(monkeys.random().get, position, Quaternion.identity);
      });
    }

    public void Update() {
      uiBinding.setMonkeyActive(cannon.activeTarget);
    }
  }
}
