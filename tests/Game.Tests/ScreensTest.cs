/*
 * Builds screens the way the game does and checks what they show and report. init gives each
 * screen a world model, a new event subject, analytics on the empty GA client and no config.
 * binding, world and carsBinding make prefab objects through EngineHost.asPrefab. A forwarder
 * instantiates the selected world's screen prefab, so setting the RxRef world value replaces the
 * live screen. world titles skin i "car i", takes its unlock flag from the arguments, and uses
 * star counts 0 and 2.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Reflection;
using Assets.Code;
using Assets.Code.Configuration;
using Assets.Code.Init;
using Assets.Code.Models;
using Assets.Code.Screens;
using Assets.Code.Screens.enums;
using Assets.Code.Screens.Events;
using Assets.Code.Screens.Forwarded;
using Assets.Code.Screens.Unlock;
using Assets.Code.UI;
using com.beltelor.GoogleAnalytics;
using com.beltelor.LORVARELGame.Purchases;
using com.beltelor.LORVARELLib.Components;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using DG.Tweening;
using game_general.Utils.Behaviours;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Screens as the game makes them: forwarders instantiate the selected world's screen prefabs.</summary>
public class ScreensTest {
  /// <summary>
  /// An analytics client that drops every hit, so screens can report without anything being
  /// recorded.
  /// </summary>
  class GA : IGAClient {
    public void Event(GAEvent data) {}
    public void AppView(GAAppView data) {}
    public void Item(GAItem data) {}
    public void Timing(GATiming data) {}
  }

  /// <summary>
  /// An empty Screen subclass whose type name yields ScreenType NoAds in the name test.
  /// </summary>
  class NoAdsScreen : Screen {}

  static T init<T>(IRxVal<WorldModel> world, T screen = null) where T : Screen {
    // A screen that is passed in is initialized as it is; otherwise a new one is made on its own
    // object.
    screen ??= new GameObject().AddComponent<T>();
    screen.init(world, new Subject<ScreenEvent>(), new Analytics(new GA()), F.none<GameConfigBase>());
    return screen;
  }

  internal static GameObject child(Component parent, string name = "") {
    var go = new GameObject(name);
    // Passing false keeps the child's local values, so it sits at its parent's position.
    go.transform.SetParent(parent.transform, false);
    return go;
  }

  static WorldBinding binding() {
    var b = EngineHost.asPrefab(new GameObject()).AddComponent<WorldBinding>();
    // Two achievement counts; refresh(LevelId(1)) in the level info test shows the second, 3.
    b.achievements = new[] { 5, 3 };
    return b;
  }

  /// <summary>
  /// The trailing array 0, 2 is read per level; level 1 shows 2 stars.
  /// </summary>
  static WorldModel world(WorldBinding binding, params bool[] unlocked) => new WorldModel(
    binding, unlocked.Select((u, i) => {
      var skin = EngineHost.asPrefab(new GameObject()).AddComponent<CarSkin>();
      skin.iapData = new IAP { defaultLanguageListing = new IAPListing { title = "car " + i } };
      return new CarsSkinModel(skin, RxRef.a(u));
    }).ToImmutableArray(), ImmutableArray.Create(0, 2)
  );

  /// <summary>A car select screen prefab, its fields set as in the editor.</summary>
  internal static WorldBinding carsBinding() {
    var b = binding();
    var s = EngineHost.asPrefab(new GameObject()).AddComponent<CarSelectScreen>();
    b.carSelectScreenPrefab = s;
    var button = child(s).AddComponent<CarButtonLockable>();
    (button.lockGO, button.playButton) = (child(button), child(button));
    button.playButtonText = child(button).AddComponent<Text>();
    var bar = child(s).AddComponent<BlockBar>();
    (bar.block, bar.activeBlock) = (EngineHost.asPrefab(new GameObject("dim")), EngineHost.asPrefab(new GameObject("lit")));
    var anim = child(s).AddComponent<DOTweenAnimation>();
    anim.id = "random";
    // PlayRandomCarButton is private and nested, so it is made and filled by reflection. Its 0.5
    // second duration fits inside the one second the random-car test waits.
    var random = Activator.CreateInstance(typeof(CarSelectScreen).GetNestedType("PlayRandomCarButton", BindingFlags.NonPublic));
    EngineHost.setField(random, "button", child(s).AddComponent<Button>());
    EngineHost.setField(random, "popUpAnimation", anim);
    EngineHost.setField(random, "carSelectedAnimationDurationSec", 0.5f);
    // Set by name because the fields are private; a test can later clear pagination to build a
    // screen without a bar.
    foreach (var (field, value) in new (string, object)[] {
      ("grid", child(s)), ("buttonPrefab", button), ("nextButton", child(s).AddComponent<UIClickForwarder>()),
      ("prevButton", child(s).AddComponent<UIClickForwarder>()), ("carousel", child(s).AddComponent<Carousel>()),
      ("pagination", bar), ("playRandomCarButton", random)
    }) EngineHost.setField(s, field, value);
    return b;
  }

  /// <summary>A level info screen, its fields set as in the editor.</summary>
  internal static AdvancedLevelInfoScreen levelInfo() {
    var s = new GameObject().AddComponent<AdvancedLevelInfoScreen>();
    (s.controlsTilt, s.controlsButtons, s.playButton) = (child(s), child(s), child(s));
    (s.achevmenText, s.starsText) = (child(s).AddComponent<Text>(), child(s).AddComponent<Text>());
    return s;
  }

  [Fact]
  public void screenNameAndTypeComeFromTheTypeName() {
    EngineHost.reset();
    // The name is split from the type name, and this screen has no ScreenType.
    var unlock = init<CarUnlockScreen>(null);
    Assert.Equal("Car Unlock", unlock.analyticsScreenName);
    Assert.True(unlock.ScreenType.isEmpty);
    Assert.Equal(ScreensEnum.NoAds, init<NoAdsScreen>(null).ScreenType.get);
  }

  [Fact]
  public void forwarderReplacesItsScreenWhenTheWorldChangesAndRePushesClicks() {
    EngineHost.reset();
    // Each call makes a new binding and prefab, so setting selected.value gives the forwarder a
    // different screen to make.
    WorldModel levels() {
      var b = binding();
      var s = b.levelSelectScreenPrefab = EngineHost.asPrefab(new GameObject()).AddComponent<LevelSelectScreen>();
      s.levelButtons = new[] { child(s), child(s) };
      return world(b);
    }
    var selected = RxRef.a(levels());
    var forwarder = init<LevelSelectScreenForwarder>(selected);
    var clicks = new List<LevelId>();
    forwarder.levelClick.subscribe(clicks.Add);
    var first = forwarder.currentScreen;
    // Button index 1 reports LevelId 1, and index 0 on the new screen reports 0.
    EngineHost.click(first.levelButtons[1]);
    selected.value = levels();
    // The old instance is destroyed, and the new one is parented under the forwarder.
    Assert.False(first);
    Assert.Same(forwarder.transform, forwarder.currentScreen.transform.parent);
    EngineHost.click(forwarder.currentScreen.levelButtons[0]);
    Assert.Equal(new[] { new LevelId(1), new LevelId(0) }, clicks);
    Assert.Equal(("Level Select", ScreensEnum.LevelSelect), (forwarder.analyticsScreenName, forwarder.ScreenType.get));
  }

  [Fact]
  public void carSelectPagesCarsOpensOnAnUnlockedOneScrollsThenSelects() {
    EngineHost.reset();
    // Six cars, with only the last one unlocked.
    var selected = RxRef.a(world(carsBinding(), false, false, false, false, false, true));
    var forwarder = init<CarSelectScreenForwarder>(selected);
    var picked = new List<CarsSkinModel>();
    forwarder.carClick.subscribe(picked.Add);
    var carousel = forwarder.currentScreen.GetComponentInChildren<Carousel>();
    var randomCar = forwarder.currentScreen.GetComponentInChildren<DOTweenAnimation>();
    // 6 cars, 4 to a page: the second page holds the first unlocked car.
    Assert.Equal((2, 1, false), (carousel.elements.Count, carousel.page.value, randomCar.playingForward));
    var first = forwarder.currentScreen.GetComponentsInChildren<CarButtonLockable>()[0].gameObject;
    // Clicking a car first scrolls to its page and pops up the random-car button, without picking
    // the car.
    EngineHost.click(first);
    Assert.Equal((0, true), (carousel.page.value, randomCar.playingForward));
    // Page 1 of 2: the first of two blocks lit.
    var blocks = forwarder.currentScreen.GetComponentInChildren<BlockBar>().GetComponentsInChildren<UIClickForwarder>();
    Assert.Equal(new[] { "lit(Clone)", "dim(Clone)" }, blocks.Select(b => b.name));
    EngineHost.run(1);
    // After a second the carousel has settled, with its page elements at x 0 and 10.
    Assert.Equal((0f, 10f), (carousel.elements[0].transform.localPosition.x, carousel.elements[1].transform.localPosition.x));
    Assert.Empty(picked);
    // A second click on the same car, now on the shown page, picks it.
    EngineHost.click(first);
    Assert.Same(selected.value.carsSkinModels[0], picked.Single());
    // Made again, the screen opens on the saved page; a pagination block's number is 1-based.
    selected.value = selected.value;
    carousel = forwarder.currentScreen.GetComponentInChildren<Carousel>();
    Assert.Equal(0, carousel.page.value);
    // Clicking block index 1 moves to page 1.
    EngineHost.click(forwarder.currentScreen.GetComponentInChildren<BlockBar>().GetComponentsInChildren<UIClickForwarder>()[1].gameObject);
    Assert.Equal(1, carousel.page.value);
    // Eleven pages and no pagination bar assigned.
    var noBar = carsBinding();
    EngineHost.setField(noBar.carSelectScreenPrefab, "pagination", null);
    // 41 cars at 4 to a page round up to 11 pages.
    selected.value = world(noBar, new bool[41]);
    Assert.Equal(11, forwarder.currentScreen.GetComponentInChildren<Carousel>().elements.Count);
  }

  [Fact]
  public void randomCarIsAnUnlockedOneAfterTheCarouselStops() {
    EngineHost.reset();
    // Five cars, with cars 1 and 3 unlocked.
    var forwarder = init<CarSelectScreenForwarder>(RxRef.a(world(carsBinding(), false, true, false, true, false)));
    var picked = new List<CarsSkinModel>();
    forwarder.carClick.subscribe(picked.Add);
    var button = forwarder.currentScreen.GetComponentInChildren<Button>().gameObject;
    // A click picks nothing at once; the pick arrives during the one-second run that follows, so
    // the count trails the loop index.
    for (var i = 0; i < 6; i++) {
      EngineHost.click(button);
      Assert.Equal(i, picked.Count);
      EngineHost.run(1);
    }
    Assert.All(picked, car => Assert.True(car.isUnlocked.value));
    // All six picks land on the two unlocked cars, and both appear.
    Assert.Equal(2, picked.Distinct().Count());
    // The last page holds one locked car, so the random-car button pops up there.
    forwarder.currentScreen.GetComponentInChildren<Carousel>().nextPage();
    Assert.True(forwarder.currentScreen.GetComponentInChildren<DOTweenAnimation>().playingForward);
  }

  [Fact]
  public void carButtonFollowsIsUnlocked() {
    EngineHost.reset();
    var w = world(carsBinding(), false, true);
    var button = init<CarSelectScreenForwarder>(RxRef.a(w)).currentScreen.GetComponentInChildren<CarButtonLockable>();
    // Car 0 starts locked: its title is shown, the lock is on and play is off.
    Assert.Equal(("car 0", true, false), (button.playButtonText.text, button.lockGO.activeSelf, button.playButton.activeSelf));
    ((IRxRef<bool>) w.carsSkinModels[0].isUnlocked).value = true;
    Assert.Equal((false, true), (button.lockGO.activeSelf, button.playButton.activeSelf));
  }

  [Fact]
  public void levelInfoFlipsTheControlsSettingAndShowsTheCounts() {
    EngineHost.reset();
    var s = levelInfo();
    init(RxRef.a(world(binding())), s);
    // Reads the current setting first, so the test works whichever value it starts from.
    var tilt = Settings.accelerometerControls.value;
    EngineHost.click(tilt ? s.controlsTilt : s.controlsButtons);
    Assert.Equal((!tilt, !tilt, tilt), (Settings.accelerometerControls.value, s.controlsTilt.activeSelf, s.controlsButtons.activeSelf));
    // The stored key holds 1 for tilt controls and 0 for buttons.
    Assert.Equal(tilt ? 0 : 1, PlayerPrefs.GetInt("accelerometer-controls"));
    // Level 1 reads achievements[1], which is 3, and star count 2.
    s.refresh(new LevelId(1));
    Assert.Equal(("3", "2"), (s.achevmenText.text, s.starsText.text));
  }

  [Fact]
  public void screenEventButtonPrintsItsButton() =>
    Assert.Equal("[ScreenEventButton: RefillBuy]", new ScreenEventButton(ScreenEventButton.ButtonType.RefillBuy).ToString());

  [Fact]
  public void batchGameSupportGivesNone() =>
    Assert.True(BatchGameSupport.instance.createBatchCfg(ImmutableArray<WorldModel>.Empty, RxRef.a(false), null, null).isEmpty);
}
