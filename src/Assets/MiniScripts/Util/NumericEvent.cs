using System;
using Code.events;
using JetBrains.Annotations;
using AdvancedInspector;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Reactive;
using com.beltelor.LORVARELLib.Components.Interfaces;
using UnityEngine;

namespace Assets.MiniScripts.Util {
  /// <summary>
  /// Holds an observable integer that starts at startingNumber. For each OnNumber entry, Awake
  /// subscribes a filter that invokes that entry's CodeEvents whenever the value equals its number.
  /// The subscriptions last while this component lives. For example, from 0, addNumber(3) twice
  /// passes through 3 and then 6, reaching entries for 3 and then for 6.
  /// </summary>
  class NumericEvent : MonoBehaviour, IMB_Awake {
    [Serializable] class OnNumber {
      [SerializeField] public int number;
      [SerializeField, CreateDerived] public CodeEvent[] codeEvents;
    }

		[SerializeField] int startingNumber;
    [SerializeField] OnNumber[] onNumberEvents;
    
    IRxRef<int> _number;
		[Inspect, ReadOnly, Expandable(false)] public IRxVal<int> number => _number;

		public void Awake() {
      _number = RxRef.a(startingNumber);

      foreach (var evt in onNumberEvents)
        _number
          .filter(number => number == evt.number)
          .subscribeWhileAlive(
            this, _ => evt.codeEvents.invoke()
          );
    }

    public void changeNumber(int number) => _number.value = number;
    public void addNumber(int number) => _number.value += number;
  }
}
