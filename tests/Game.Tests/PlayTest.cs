/*
 * Exercises gameplay components against a play screen that each test builds with EngineHost. play
 * puts a car, an optional firefighter UI and plugins into a WorldBinding and calls
 * PlayScreen.init; the components under test then reach the car, level or camera through that
 * initialized screen. Most tests call EngineHost.reset first, then drive time and input with
 * frame, run, click and pointer calls, so each assertion holds only after the matching frame or
 * run. play stores the newest screen in the shared screen field, and Dispose destroys it after the
 * test.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Reflection;
using Assets.Code;
using Assets.Code.Configuration;
using Assets.Code.Firefighters;
using Assets.Code.GamePlugins;
using Assets.Code.Init;
using Assets.Code.Models;
using Assets.Code.Screens;
using Assets.Code.Screens.PlayUI;
using Assets.Code.Utils;
using Assets.MiniScripts;
using Assets.MiniScripts.Util;
using Code.events;
using com.beltelor.GoogleAnalytics;
using com.beltelor.LORVARELLib.Components;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The scripts that run while a level is played, on the stand-in engine.</summary>
public class PlayTest : IDisposable {
  /// <summary>
  /// Set by play and read by Dispose; it stays null in tests that never call play.
  /// </summary>
  PlayScreen screen;

  /// <summary>The play screen is destroyed after each test, taking back what it published.</summary>
  public void Dispose() {
    // The implicit Unity bool test skips a null screen as well as one the test already destroyed.
    if (screen) Object.Destroy(screen.gameObject);
  }

  /// <summary>A play screen with the car, initialized in a world with the plugins.</summary>
  PlayScreen play(Car car, params BaseGamePlugin[] plugins) => play(car, null, plugins);

  /// <summary>
  /// Car, level and UI are assigned before init so the screen sees them while it initializes. Each
  /// call gets a fresh LevelInit. The two nulls leave out the event subject and the analytics, and
  /// F.none leaves out the config.
  /// </summary>
  PlayScreen play(Car car, FirefighterPlayUI ui, params BaseGamePlugin[] plugins) {
    var world = new GameObject("world").AddComponent<WorldBinding>();
    // Plugins reach the game only through this binding, for example ScreenDirt in the mud test.
    world.gamePlugins = plugins;
    screen = new GameObject("play").AddComponent<PlayScreen>();
    (screen.car, screen.level, screen.firefighterUI) = (car, new LevelInit(), ui);
    screen.init(
      RxRef.a(new WorldModel(world, ImmutableArray<CarsSkinModel>.Empty, ImmutableArray<int>.Empty)),
      null, null, F.none<GameConfigBase>()
    );
    return screen;
  }

  static Car car() {
    var car = new GameObject("car").AddComponent<Car>();
    // The body sits on the car's own object, so moving car.transform also moves the body.
    car.body = car.gameObject.AddComponent<Rigidbody2D>();
    return car;
  }

  /// <summary>
  /// Shared count for every event made by counting; xUnit makes a new PlayTest per test, so it
  /// starts at zero each time.
  /// </summary>
  int fired;

  /// <summary>A T whose UnityEvent counts into fired.</summary>
  T counting<T>() where T : CodeEvent {
    var evt = new UnityEvent();
    evt.AddListener(() => fired++);
    var e = new GameObject().AddComponent<T>();
    // Writes the private evt field by reflection, so the component's firing reaches the counter
    // above.
    EngineHost.setField(e, "evt", evt);
    return e;
  }

  /// <summary>
  /// Matches exact names only, so instances are found by Unity's clone suffix, as in
  /// "monkey(Clone)".
  /// </summary>
  static GameObject[] named(string name) => EngineHost.objects.Where(g => g.name == name).ToArray();

  /// <summary>
  /// A CodeEvent that only counts its own onEvent calls, used as a target for NumericEvent.
  /// </summary>
  class Count : CodeEvent {
    public int n;
    public override void onEvent() => n++;
  }

  /// <summary>A fire engine that its play screen hands the controls.</summary>
  (FirefighterCar, FirefighterPlayUI, FirefighterCannon) firefighter() {
    // Resets first so only this car, cannon and UI exist. The cannon is a child of the car, so a
    // collider added to the car itself reaches the cannon's trigger in the monkey test.
    EngineHost.reset();
    var car = new GameObject("car").AddComponent<FirefighterCar>();
    car.body = car.gameObject.AddComponent<Rigidbody2D>();
    var cannon = ScreensTest.child(car, "cannon").AddComponent<FirefighterCannon>();
    cannon.water = cannon.gameObject.AddComponent<ParticleSystem>();
    var ui = new GameObject("ui").AddComponent<FirefighterPlayUI>();
    ui.water = new GameObject("water").AddComponent<Image>();
    ui.monkey = new GameObject("monkey").AddComponent<UIClickForwarder>();
    // The UI goes through play so the screen can hand the controls to this car; the water and
    // monkey objects are what the tests press.
    play(car, ui);
    return (car, ui, cannon);
  }

  [Fact]
  public void cannonSpraysWhileWaterIsHeld() {
    var (_, ui, cannon) = firefighter();
    // Pointer down turns emission on and pointer up turns it off; the third press checks that
    // holding works again after a release.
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
    // The turn does not apply to the offset: the expected spawn is (2,0,0) plus an unrotated
    // (0,1,0), giving (2,1,0), not the rotated (1,0,0).
    car.transform.rotation = Quaternion.Euler(0, 0, 90);
    // The car's own body is no target.
    cannon.SendMessage("OnTriggerEnter2D", car.gameObject.AddComponent<Collider2D>());
    // A frame has to pass before the target set shows in the monkey button's active state.
    EngineHost.frame();
    Assert.False(ui.monkey.gameObject.activeSelf);

    var fire = new GameObject("fire").AddComponent<Collider2D>();
    cannon.SendMessage("OnTriggerEnter2D", fire);
    EngineHost.frame();
    Assert.True(ui.monkey.gameObject.activeSelf);
    // Two clicks in a row spawn a single monkey, because the second falls inside the spawn delay.
    EngineHost.click(ui.monkey.gameObject);
    EngineHost.click(ui.monkey.gameObject);
    Assert.Equal(new Vector3(2, 1, 0), Assert.Single(named("monkey(Clone)")).transform.position);
    // After 1.1 seconds the delay has passed, so the next click adds a second monkey.
    EngineHost.run(1.1f);
    EngineHost.click(ui.monkey.gameObject);
    Assert.Equal(2, named("monkey(Clone)").Length);

    // Leaving the trigger removes the only target, which hides the monkey button again.
    cannon.SendMessage("OnTriggerExit2D", fire);
    EngineHost.frame();
    Assert.False(ui.monkey.gameObject.activeSelf);
  }

  [Fact]
  public void unityEventWithCooldownFiresOncePerCooldown() {
    EngineHost.reset();
    var e = counting<UnityEventWithCooldown>();
    // A call right after reset does not fire, so the cooldown also counts from the start.
    e.onEvent();
    Assert.Equal(0, fired);
    // Once 1.6 seconds have passed, only the first of two back-to-back calls fires.
    EngineHost.run(1.6f);
    e.onEvent();
    e.onEvent();
    Assert.Equal(1, fired);
  }

  [Fact]
  public void numericEventRunsTheEventsOfAMatchingNumber() {
    EngineHost.reset();
    var go = new GameObject();
    // The object stays inactive while the private fields are set, so the component starts with
    // onNumberEvents already in place.
    go.SetActive(false);
    var numeric = go.AddComponent<NumericEvent>();
    var a = go.AddComponent<Count>();
    var b = go.AddComponent<Count>();
    // OnNumber is private and nested, so entries are built by reflection: entry 0 maps 2 to a, and
    // entry 1 maps 3 to a and b.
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

    // From the starting number, adding 2 lands on 2, which fires only a.
    numeric.addNumber(2);
    Assert.Equal((1, 0), (a.n, b.n));
    // Every set counts, an unchanged number too.
    numeric.addNumber(0);
    // Trace: adding 0 keeps 2, so a reaches 2; then 3 matches the second entry, giving a 3 and b
    // 1; 4 matches no entry, so nothing changes.
    numeric.changeNumber(3);
    Assert.Equal((3, 1), (a.n, b.n));
    numeric.changeNumber(4);
    Assert.Equal((3, 1), (a.n, b.n));
  }

  [Fact]
  public void analyticsOnTriggerReportsBodyOrWheelEntriesOncePerCooldown() {
    EngineHost.reset();
    var client = new ConfigTest.Recorder();
    // analytics is static, so this recorder stays set after the test; the Recorder keeps each hit
    // for the asserts.
    AnalyticsOnTrigger.analytics = new Analytics(client);
    var trigger = new GameObject().AddComponent<AnalyticsOnTrigger>();
    (trigger.action, trigger.label) = ("enter", "bridge");
    Act<int> enter = layer => {
      var other = new GameObject { layer = layer };
      trigger.SendMessage("OnTriggerEnter2D", other.AddComponent<Collider2D>());
    };

    // A body entry and a wheel entry at the same moment give one hit, since the second falls
    // within the cooldown.
    enter((int) SRLayers.Body);
    enter((int) SRLayers.Wheel);
    var hit = Assert.IsType<GAEvent>(client.hits[0]);
    Assert.Equal(("Trigger", "enter", "bridge"), (hit.category, hit.action, hit.label));
    EngineHost.run(1.1f);
    // Layer 0 is neither body nor wheel and is ignored. Of the next two entries, only the first,
    // the wheel, reports, for 2 hits in all.
    enter(0);
    enter((int) SRLayers.Wheel);
    enter((int) SRLayers.Body);
    Assert.Equal(2, client.hits.Count);
    EngineHost.run(1.1f);
    // A disabled trigger reports nothing even after the cooldown has passed.
    trigger.enabled = false;
    enter((int) SRLayers.Body);
    Assert.Equal(2, client.hits.Count);
  }

  [Fact]
  public void wheelParticlesEmitOnAContactOnTheMaskUntilOneStepAfter() {
    EngineHost.reset();
    var car = new GameObject("car");
    var wheel = ScreensTest.child(car.transform, "wheel");
    var joint = wheel.AddComponent<HingeJoint2D>();
    joint.jointSpeed = -200;
    var wp = car.AddComponent<WheelParticlesAdvanced>();
    (wp.wheelJoint, wp.emmisionRate, wp.layerMask) = (joint, 0.5f, new LayerMask { value = 1 << 8 });
    wp.mudParticles = ScreensTest.child(car.transform, "mud").AddComponent<ParticleSystem>();
    wp.particlesParent = wp.mudParticles.transform;
    wp.particlesInner = ScreensTest.child(wp.mudParticles).transform;
    (wp.posForward, wp.posBack) = (Vector3.up, new Vector3(1, 2, 0));
    Act<int> touch = layer => wheel.SendMessage("OnCollisionStay2D", new Collision2D {
      gameObject = new GameObject { layer = layer },
      contacts = new[] { new ContactPoint2D { point = new Vector2(3, -1), normal = new Vector2(-1, 0) } }
    });
    // A first frame before any contact lets the component start.
    EngineHost.frame();

    touch(8);
    EngineHost.frame();
    Assert.True(wp.mudParticles.emission.enabled);
    Assert.Equal(100, wp.mudParticles.emission.rate.constant);
    Assert.Equal(new Vector3(3, -1, 0), wp.particlesParent.position);
    Assert.Equal(90, wp.particlesParent.rotation.eulerAngles.z, 3);
    Assert.Equal(new Vector3(1, 2, 0), wp.particlesInner.localPosition);
    // Without a new contact in this step, emission turns off one frame after the last contact.
    EngineHost.frame();
    Assert.False(wp.mudParticles.emission.enabled);
    // Layer 9 is outside the mask, so its contact never starts emission.
    touch(9);
    EngineHost.frame();
    Assert.False(wp.mudParticles.emission.enabled);
  }

  [Fact]
  public void screenDirtSpawnsOnMudSplashesOfAnyFloatAtMostOncePerSecond() {
    EngineHost.reset();
    var car = PlayTest.car();
    var floats = new[] { ScreensTest.child(car), ScreensTest.child(car) }.Select(g => g.AddComponent<WaterFloatSimple>()).ToArray();
    var dirt = ScriptableObject.CreateInstance<ScreenDirt>();
    dirt.dirtPrefabs = new[] { EngineHost.asPrefab(new GameObject("dirt")) };
    play(car, dirt);
    // Splashes 0 and 1 are mud on floats 0 and 1; splashes 2 and 3 are water on floats 0 and 1.
    Act<int> splash = i => floats[i % 2].SendMessage("OnTriggerEnter2D", new GameObject { tag = i < 2 ? "mud" : "water" }.AddComponent<Collider2D>());

    // Water alone makes no dirt.
    splash(2);
    Assert.Empty(named("dirt(Clone)"));
    splash(0);
    // A second mud splash within the same second, even on the other float, adds nothing.
    splash(1);
    Assert.Single(named("dirt(Clone)"));
    EngineHost.run(1.1f);
    // After 1.1 seconds the water splash is skipped, and the mud splash on float 1 makes the
    // second dirt.
    splash(3);
    splash(1);
    Assert.Equal(2, named("dirt(Clone)").Length);
  }

  [Fact]
  public void billboardFacesTheCameraOnlyAfterThePlayScreenIsInitializedKeepingALockedAxis() {
    EngineHost.reset();
    // The MainCamera tag is what lets the billboards find this camera.
    var camera = new GameObject { tag = "MainCamera" };
    camera.AddComponent<Camera>();
    camera.transform.position = new Vector3(5, 5, 0);
    Fn<Billboard> billboard = () => {
      var b = new GameObject().AddComponent<Billboard>();
      EngineHost.setField(b, "lockX", true);
      EngineHost.setField(b, "lockRotation", new Vector3(10, 0, 0));
      return b;
    };
    // Made before any play screen, this billboard does not turn on its first frame.
    var early = billboard();
    EngineHost.frame();
    Assert.Equal(Vector3.zero, early.transform.eulerAngles);

    // After play, the early billboard and one made later both turn, keeping the locked x of 10.
    play(car());
    var late = billboard();
    EngineHost.frame();
    // Unlocked, the pitch toward the camera would be 315.
    foreach (var b in new[] { early, late }) Assert.Equal(0, (b.transform.eulerAngles - new Vector3(10, 90, 0)).magnitude, 3);
  }

  [Fact]
  public void transformLookAtFollowsItsTargetOrThePlayersCar() {
    EngineHost.reset();
    var looking = new GameObject().AddComponent<TransformLookAt>();
    var target = new GameObject().transform;
    target.position = new Vector3(5, 0, 0);
    EngineHost.setField(looking, "lookAt", target);
    EngineHost.setField(looking, "lookingObject", looking.transform);
    var car = PlayTest.car();
    car.transform.position = new Vector3(0, 0, -5);
    EngineHost.frame();
    // Before play the looker does not turn, even though its target is set.
    Assert.Equal(Vector3.zero, looking.transform.eulerAngles);

    play(car);
    EngineHost.frame();
    // The target at (5,0,0), seen from the origin, gives a yaw of 90.
    Assert.Equal(90, looking.transform.eulerAngles.y, 3);
    EngineHost.setField(looking, "targetType", TransformLookAt.TargetType.Player);
    EngineHost.frame();
    // The player's car at (0,0,-5) lies behind the origin, giving a yaw of 180.
    Assert.Equal(180, looking.transform.eulerAngles.y, 3);
  }

  [Fact]
  public void cameraShakeSetsTheLoadedLevelsShakeAndNothingWithNone() {
    EngineHost.reset();
    var shake = new GameObject().AddComponent<CameraShake>();
    var level = play(car()).level;
    shake.shake();
    // The level from the live play screen takes the shake of 0.5 seconds at magnitude 0.2.
    Assert.Equal((0.5f, 0.2f), (level.customShakeSeconds, level.customShakeMagnitude));

    // With the play screen destroyed, shake changes nothing, so the seconds value reset to 0 stays
    // 0.
    Object.Destroy(screen.gameObject);
    level.customShakeSeconds = 0;
    shake.shake();
    Assert.Equal(0, level.customShakeSeconds);
  }

  [Fact]
  public void unityEventWithCooldownAndHpFiresOnceUnlessTheCarsHealthIsListed() {
    EngineHost.reset();
    var go = new GameObject("car");
    // hitPoints is set while the object is inactive, so the car starts with 3 HP when it is
    // activated.
    go.SetActive(false);
    var car = go.AddComponent<Car>();
    car.hitPoints = 3;
    go.SetActive(true);
    play(car);
    var e = counting<UnityEventWithCooldownAndHp>();
    // notOnHp lists 1 to 3, so at the car's 3 HP the event stays silent.
    EngineHost.setField(e, "notOnHp", new[] { 1, 2, 3 });

    EngineHost.run(1.6f);
    e.onEvent();
    Assert.Equal(0, fired);
    // At 4 HP the health is off the list, so the event fires once per cooldown.
    car.healthOpt.get.value = 4;
    EngineHost.run(1.6f);
    e.onEvent();
    e.onEvent();
    Assert.Equal(1, fired);
  }
}
