using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Code;
using Assets.Code.Firefighters;
using Assets.Code.Screens.PlayUI;
using Assets.Code.Utils;
using Assets.MiniScripts;
using Assets.MiniScripts.Util;
using Code.events;
using com.beltelor.LORVARELGame.Analytics;
using com.beltelor.LORVARELGame.Logging;
using com.beltelor.LORVARELLib.Components;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The scripts that run while a level is played, on the stand-in engine.</summary>
public class PlayTest {
  class Count : CodeEvent {
    public int n;
    public override void onEvent() => n++;
  }

  class Reports : LORVARELAnalytics {
    public readonly List<AE_OnTrigger> list = new List<AE_OnTrigger>();
    public void report(AE_OnTrigger evt) => list.Add(evt);
  }

  static GameObject child(GameObject parent, string name = "child") {
    var go = new GameObject(name);
    go.transform.SetParent(parent.transform, false);
    return go;
  }

  static (FirefighterCar, FirefighterPlayUI, FirefighterCannon) firefighter() {
    EngineHost.reset();
    var car = new GameObject("car").AddComponent<FirefighterCar>();
    car.body = car.gameObject.AddComponent<Rigidbody2D>();
    var cannon = child(car.gameObject, "cannon").AddComponent<FirefighterCannon>();
    cannon.water = cannon.gameObject.AddComponent<ParticleSystem>();
    var ui = new GameObject("ui").AddComponent<FirefighterPlayUI>();
    ui.water = new GameObject("water").AddComponent<Image>();
    ui.monkey = new GameObject("monkey").AddComponent<UIClickForwarder>();
    car.initUI(ui);
    return (car, ui, cannon);
  }

  [Fact]
  public void cannonSpraysWhileWaterIsHeld() {
    var (_, ui, cannon) = firefighter();
    EngineHost.pointerDown(ui.water.gameObject);
    Assert.True(cannon.water.emission.enabled);
    EngineHost.pointerUp(ui.water.gameObject);
    Assert.False(cannon.water.emission.enabled);
    EngineHost.pointerDown(ui.water.gameObject);
    Assert.True(cannon.water.emission.enabled);
  }

  [Fact]
  public void monkeySpawnsAtBodyPlusOffsetWithATargetOncePerDelay() {
    var (car, ui, cannon) = firefighter();
    car.monkeys = new[] { EngineHost.asPrefab(new GameObject("monkey")) };
    car.mokeySpawnOffset = new Vector3(0, 1, 0);
    car.transform.position = new Vector3(2, 0, 0);
    car.transform.rotation = Quaternion.Euler(0, 0, 90);
    Func<GameObject[]> monkeys = () => EngineHost.objects.Where(g => g.name == "monkey(Clone)").ToArray();
    // The car's own body is no target.
    cannon.SendMessage("OnTriggerEnter2D", car.gameObject.AddComponent<Collider2D>());
    EngineHost.frame();
    Assert.False(ui.monkey.gameObject.activeSelf);

    var fire = new GameObject("fire").AddComponent<Collider2D>();
    cannon.SendMessage("OnTriggerEnter2D", fire);
    EngineHost.frame();
    Assert.True(ui.monkey.gameObject.activeSelf);
    EngineHost.click(ui.monkey.gameObject);
    EngineHost.click(ui.monkey.gameObject);
    Assert.Equal(new Vector3(2, 1, 0), Assert.Single(monkeys()).transform.position);
    EngineHost.run(1.1f);
    EngineHost.click(ui.monkey.gameObject);
    Assert.Equal(2, monkeys().Length);

    cannon.SendMessage("OnTriggerExit2D", fire);
    EngineHost.frame();
    Assert.False(ui.monkey.gameObject.activeSelf);
  }

  [Fact]
  public void unityEventWithCooldownFiresOncePerCooldown() {
    EngineHost.reset();
    var fired = 0;
    var evt = new UnityEvent();
    evt.AddListener(() => fired++);
    var e = new GameObject().AddComponent<UnityEventWithCooldown>();
    EngineHost.setField(e, "evt", evt);
    e.onEvent();
    Assert.Equal(0, fired);
    EngineHost.run(1.6f);
    e.onEvent();
    e.onEvent();
    Assert.Equal(1, fired);
  }

  [Fact]
  public void numericEventRunsTheEventsOfAMatchingNumber() {
    EngineHost.reset();
    var go = new GameObject();
    go.SetActive(false);
    var numeric = go.AddComponent<NumericEvent>();
    var a = go.AddComponent<Count>();
    var b = go.AddComponent<Count>();
    var type = typeof(NumericEvent).GetNestedType("OnNumber", BindingFlags.NonPublic);
    var entries = Array.CreateInstance(type, 2);
    for (var i = 0; i < 2; i++) {
      var entry = Activator.CreateInstance(type);
      EngineHost.setField(entry, "number", 2 + i);
      EngineHost.setField(entry, "codeEvents", new CodeEvent[] { a, b }.Take(i + 1).ToArray());
      entries.SetValue(entry, i);
    }
    EngineHost.setField(numeric, "onNumberEvents", entries);
    go.SetActive(true);

    numeric.addNumber(2);
    Assert.Equal((1, 0), (a.n, b.n));
    // Every set counts, an unchanged number too.
    numeric.addNumber(0);
    numeric.changeNumber(3);
    Assert.Equal((3, 1), (a.n, b.n));
    numeric.changeNumber(4);
    Assert.Equal((3, 1), (a.n, b.n));
  }

  [Fact]
  public void analyticsOnTriggerReportsBodyOrWheelEntriesOncePerCooldown() {
    EngineHost.reset();
    var reports = new Reports();
    AnalyticsOnTrigger.analytics = reports;
    var trigger = new GameObject().AddComponent<AnalyticsOnTrigger>();
    (trigger.action, trigger.label) = ("enter", "bridge");
    Act<int> enter = layer => {
      var other = new GameObject { layer = layer };
      trigger.SendMessage("OnTriggerEnter2D", other.AddComponent<Collider2D>());
    };

    enter((int) SRLayers.Body);
    enter((int) SRLayers.Wheel);
    Assert.Equal(("enter", "bridge"), (reports.list[0].action, reports.list[0].label));
    EngineHost.run(1.1f);
    enter(0);
    enter((int) SRLayers.Wheel);
    enter((int) SRLayers.Body);
    Assert.Equal(2, reports.list.Count);
    EngineHost.run(1.1f);
    trigger.enabled = false;
    enter((int) SRLayers.Body);
    Assert.Equal(2, reports.list.Count);
  }

  [Fact]
  public void wheelParticlesEmitOnAContactOnTheMaskUntilOneStepAfter() {
    EngineHost.reset();
    var car = new GameObject("car");
    var wheel = child(car, "wheel");
    var joint = wheel.AddComponent<HingeJoint2D>();
    joint.jointSpeed = -200;
    var wp = car.AddComponent<WheelParticlesAdvanced>();
    (wp.wheelJoint, wp.emmisionRate, wp.layerMask) = (joint, 0.5f, new LayerMask { value = 1 << 8 });
    wp.mudParticles = child(car, "mud").AddComponent<ParticleSystem>();
    wp.particlesParent = wp.mudParticles.transform;
    wp.particlesInner = child(wp.mudParticles.gameObject).transform;
    (wp.posForward, wp.posBack) = (Vector3.up, new Vector3(1, 2, 0));
    Act<int> touch = layer => wheel.SendMessage("OnCollisionStay2D", new Collision2D {
      gameObject = new GameObject { layer = layer },
      contacts = new[] { new ContactPoint2D { point = new Vector2(3, -1), normal = new Vector2(-1, 0) } }
    });
    EngineHost.frame();

    touch(8);
    EngineHost.frame();
    Assert.True(wp.mudParticles.emission.enabled);
    Assert.Equal(100, wp.mudParticles.emission.rate.constant);
    Assert.Equal(new Vector3(3, -1, 0), wp.particlesParent.position);
    Assert.Equal(90, wp.particlesParent.rotation.eulerAngles.z, 3);
    Assert.Equal(new Vector3(1, 2, 0), wp.particlesInner.localPosition);
    EngineHost.frame();
    Assert.False(wp.mudParticles.emission.enabled);
    touch(9);
    EngineHost.frame();
    Assert.False(wp.mudParticles.emission.enabled);
  }
}
