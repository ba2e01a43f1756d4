using Assets.Code;
using Assets.Code.Screens;
using Code.events;
using JetBrains.Annotations;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.MiniScripts {
[AddComponentMenu("")]
public class UnityEventWithCooldownAndHp : CodeEvent {
    [SerializeField] int[] notOnHp;
    [SerializeField] float cooldownSeconds = 1.5f;
    [SerializeField] TimeScale timeScale = TimeScale.Unity;
    [NotNull, SerializeField] UnityEvent evt;

    float _savedTime;
    
    public override void onEvent() {

      // Optional player health, read before the cooldown check so the same value is used for every
      // entry in notOnHp.
      var playerHealth = PlayScreen.rxCarInstance.optFlatMap( car => car.healthOpt.map( health => health.asVal ).extract() );
      // The cooldown restarts whenever this passes, even when the health is listed in notOnHp and
      // the event does not fire.
      if (timeScale.now() >= _savedTime + cooldownSeconds) {
        _savedTime = timeScale.now();
        // The event is invoked once, unless the current health is listed in notOnHp.
        foreach (int hp in notOnHp) {
          if(hp == playerHealth.value.get) return;
        }
        evt.Invoke();
      }
    }
  }
}
