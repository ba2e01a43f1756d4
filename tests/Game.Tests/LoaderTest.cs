/*
 * Runs the game's Loader in a scene built in code: one world with two cars, two level buttons and
 * the screens the loader switches between, with settings read from the game config JSON file. The
 * test clicks through car select, unlock, level select, level info and play, presses Escape to go
 * back, and then checks the analytics lines the loader writes to the console.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Code;
using Assets.Code.GamePlugins;
using Assets.Code.Init;
using Assets.Code.Models;
using Assets.Code.Screens;
using Assets.Code.Screens.Forwarded;
using Assets.Code.Screens.Unlock;
using Assets.Code.Utils;
using com.beltelor.LORVARELGame.Purchases;
using game_general.Utils.Behaviours;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The game's start, as a scene runs it.</summary>
public class LoaderTest {
  [Fact]
  public void loaderShowsOneScreenAtATimeKeepsTheHistoryForBackAndReportsEachViewAndTriggerEntry() {
    EngineHost.reset();
    var world = ScreensTest.carsBinding();
    // Car 0 costs 100 cents and car 1 is free; clicking them leads to different screens.
    world.cars = new[] { 100, 0 }.Select(price => {
      var car = EngineHost.asPrefab(new GameObject()).AddComponent<CarSkin>();
      car.iapData = new IAP { priceEuroCents = price, defaultLanguageListing = new IAPListing { title = "car" } };
      return car;
    }).ToArray();
    world.gamePlugins = new BaseGamePlugin[0];
    var levels = world.levelSelectScreenPrefab = EngineHost.asPrefab(new GameObject()).AddComponent<LevelSelectScreen>();
    levels.levelButtons = new[] { ScreensTest.child(levels), ScreensTest.child(levels) };
    var info = ScreensTest.levelInfo();
    var play = new GameObject().AddComponent<PlayScreen>();
    (play.car, play.level) = (ScreensTest.child(play).AddComponent<Car>(), new LevelInit());
    var cars = new GameObject().AddComponent<CarSelectScreenForwarder>();
    var levelSelect = new GameObject().AddComponent<LevelSelectScreenForwarder>();
    var screens = new Screen[] { cars, levelSelect, info, new GameObject().AddComponent<CarUnlockScreen>(), play };
    var scene = new GameObject();
    // The object stays inactive while fields are set, so the loader wakes with worlds, screens and
    // config already in place.
    scene.SetActive(false);
    var loader = scene.AddComponent<Loader>();
    EngineHost.setField(loader, "worlds", new[] { world });
    EngineHost.setField(loader, "screens", screens);
    // The config is the game-config.json copied beside the test binary, so the carousel check
    // below depends on that file's contents.
    var file = Path.Combine(AppContext.BaseDirectory, "Assets", "Configuration", "game-config.json");
    EngineHost.setField(loader, "gameConfig", new TextAsset(File.ReadAllText(file)));
    scene.SetActive(true);
    var log = new StringWriter();
    var console = Console.Out;
    Console.SetOut(log);
    // The screens whose objects are active; each check expects exactly one.
    Screen[] shown() => screens.Where(s => s.gameObject.activeSelf).ToArray();
    try {
      EngineHost.frame();
      Assert.Equal(new Screen[] { cars }, shown());
      // The shipped config's carousel settings replace the prefab's.
      Assert.Equal(5f, cars.currentScreen.GetComponentInChildren<Carousel>().SpaceBetweenOtherPages);
      var carButtons = cars.currentScreen.GetComponentsInChildren<CarButtonLockable>();
      // The priced car opens the unlock screen; after Escape, the free car goes straight to level
      // select.
      EngineHost.click(carButtons[0].gameObject);
      Assert.Equal(new[] { screens[3] }, shown());
      EngineHost.press(KeyCode.Escape);
      EngineHost.click(carButtons[1].gameObject);
      Assert.Equal(new Screen[] { levelSelect }, shown());
      EngineHost.click(levelSelect.currentScreen.levelButtons[1]);
      Assert.Equal(new Screen[] { info }, shown());
      Assert.Equal("3", info.achevmenText.text);
      EngineHost.click(info.playButton);
      Assert.Equal(new Screen[] { play }, shown());
      var trigger = ScreensTest.child(play).AddComponent<AnalyticsOnTrigger>();
      trigger.action = "bridge";
      // A collider on the Body layer entering the trigger makes it report an event with action
      // bridge.
      trigger.SendMessage("OnTriggerEnter2D", new GameObject { layer = (int) SRLayers.Body }.AddComponent<Collider2D>());
      // The level info screen is not in the history; back with an empty history does nothing.
      for (var i = 0; i < 3; i++) EngineHost.press(KeyCode.Escape);
      // Only two of the three presses move: play back to level select, then to car select.
      Assert.Equal(new Screen[] { cars }, shown());
    } finally {
      Console.SetOut(console);
      // Play is destroyed in finally so its object does not outlive the test, even when an
      // assertion fails.
      Object.Destroy(play.gameObject);
    }
    Assert.Contains("GA event: Trigger / bridge / ", log.ToString());
    // Each app view line gives one screen name after the 13-character "GA app view: " prefix; the
    // order traces every screen change, the two backward steps included.
    var views = log.ToString().Split('\n').Where(l => l.StartsWith("GA app view: ")).Select(l => l.Substring(13).Trim());
    Assert.Equal(new[] {
      "Car Select", "Car Unlock", "Car Select", "Level Select", "Advanced Level Info", "Play", "Level Select", "Car Select"
    }, views);
  }
}
