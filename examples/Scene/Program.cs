/*
 * Builds in code one world's scene, lets the Loader start it, then plays a fixed run through it
 * and prints each input and what the game showed. The builder methods fill the fields the game's
 * components read, and Main hands their results to the loader; the order of the screens array
 * makes car select the first screen. The run follows the loader's flow: a locked car leads to the
 * unlock screen, a free car to level select, a level to its info screen and play to the play
 * screen, then back presses walk the history.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Code;
using Assets.Code.Firefighters;
using Assets.Code.Init;
using Assets.Code.Models;
using Assets.Code.Screens;
using Assets.Code.Screens.Forwarded;
using Assets.Code.Screens.PlayUI;
using Assets.Code.Screens.Unlock;
using Assets.Code.UI;
using Assets.Code.Utils;
using Assets.MiniScripts.Util;
using com.beltelor.LORVARELGame.Purchases;
using com.beltelor.LORVARELLib.Components;
using DG.Tweening;
using game_general.Utils.Behaviours;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start. It does the engine's part: builds in code the scene a level of the game holds, with the
/// fields the editor would set, runs the stand-in engine's frames, gives the input a player would,
/// and prints what the game did.
/// </summary>
static class Program {
  static GameObject child(Component parent, string name) {
    var go = new GameObject(name);
    go.transform.SetParent(parent.transform, false);
    return go;
  }

  /// <summary>
  /// Its result serves where the game copies an object, as CarButton.setCar does with car skins and
  /// BlockBar does with its blocks.
  /// </summary>
  static GameObject prefab(string name) => EngineHost.asPrefab(new GameObject(name));

  static CarSelectScreen carSelectScreen() {
    var s = prefab("car select screen").AddComponent<CarSelectScreen>();
    var button = child(s, "car button").AddComponent<CarButtonLockable>();
    (button.lockGO, button.playButton) = (child(button, "lock"), child(button, "play"));
    button.playButtonText = child(button, "label").AddComponent<Text>();
    // BlockBar copies activeBlock for the first activeActions blocks and block for the rest: with
    // 3 blocks and 1 active, one lit block comes before two plain ones.
    var bar = child(s, "pagination").AddComponent<BlockBar>();
    (bar.block, bar.activeBlock) = (prefab("block"), prefab("lit block"));
    var popUp = child(s, "random car pop-up").AddComponent<DOTweenAnimation>();
    popUp.id = "random-car";
    // PlayRandomCarButton is a non-public type nested in CarSelectScreen, so it is made and filled
    // through reflection.
    var random = Activator.CreateInstance(typeof(CarSelectScreen).GetNestedType("PlayRandomCarButton", BindingFlags.NonPublic));
    EngineHost.setField(random, "button", child(s, "random car").AddComponent<Button>());
    EngineHost.setField(random, "popUpAnimation", popUp);
    EngineHost.setField(random, "carSelectedAnimationDurationSec", 0.5f);
    EngineHost.setField(s, "grid", child(s, "grid"));
    EngineHost.setField(s, "buttonPrefab", button);
    EngineHost.setField(s, "nextButton", child(s, "next").AddComponent<UIClickForwarder>());
    EngineHost.setField(s, "prevButton", child(s, "prev").AddComponent<UIClickForwarder>());
    EngineHost.setField(s, "carousel", child(s, "carousel").AddComponent<Carousel>());
    EngineHost.setField(s, "pagination", bar);
    EngineHost.setField(s, "playRandomCarButton", random);
    return s;
  }

  static WorldBinding world() {
    var w = prefab("world").AddComponent<WorldBinding>();
    // Six cars; the free ones (2, 5 and 6) are unlocked.
    w.cars = new[] { 99, 0, 99, 99, 0, 0 }.Select((price, i) => {
      // Loader unlocks a car only when its price is 0, so indexes 1, 4 and 5 (Car 2, Car 5, Car 6)
      // start unlocked; the names count from 1 while i counts from 0.
      var car = prefab("car " + (i + 1)).AddComponent<CarSkin>();
      car.iapData = new IAP { priceEuroCents = price, defaultLanguageListing = new IAPListing { title = "Car " + (i + 1) } };
      return car;
    }).ToArray();
    // Each level offers three achievements, and Loader starts each level with zero completed, so
    // level 1 has 3 offered and 0 done.
    w.achievements = new[] { 3, 3 };
    w.gamePlugins = new Assets.Code.GamePlugins.BaseGamePlugin[0];
    w.carSelectScreenPrefab = carSelectScreen();
    var levels = w.levelSelectScreenPrefab = prefab("level select screen").AddComponent<LevelSelectScreen>();
    // LevelSelectScreen turns a click on the button at index i into LevelId(i).
    levels.levelButtons = new[] { child(levels, "level 1"), child(levels, "level 2") };
    w.finishScreenPrefab = prefab("finish screen").AddComponent<LevelFinishedScreenBase>();
    return w;
  }

  static PlayScreen playScreen() {
    var play = new GameObject("play screen").AddComponent<PlayScreen>();
    play.level = new LevelInit();
    var car = child(play, "fire engine").AddComponent<FirefighterCar>();
    car.body = car.gameObject.AddComponent<Rigidbody2D>();
    car.gameObject.AddComponent<Collider2D>();
    // Body is layer 8 in SRLayers; this object's Collider2D is the one Main later hands to the
    // bridge's trigger.
    car.gameObject.layer = (int) SRLayers.Body;
    car.transform.position = new Vector3(2, 0, 0);
    car.monkeys = new[] { prefab("monkey") };
    car.mokeySpawnOffset = new Vector3(0, 1, 0);
    var cannon = child(car, "cannon").AddComponent<FirefighterCannon>();
    cannon.water = cannon.gameObject.AddComponent<ParticleSystem>();
    EngineHost.setField(cannon.water, "emitting", false);
    play.car = car;
    var ui = play.firefighterUI = child(play, "controls").AddComponent<FirefighterPlayUI>();
    ui.water = child(ui, "water").AddComponent<Image>();
    ui.monkey = child(ui, "monkey").AddComponent<UIClickForwarder>();
    var bridge = child(play, "bridge").AddComponent<AnalyticsOnTrigger>();
    (bridge.action, bridge.label) = ("Enter", "Bridge");
    // A sign that faces the camera, and a ladder that follows the car.
    child(play, "sign").AddComponent<Billboard>();
    var ladder = child(play, "ladder").AddComponent<TransformLookAt>();
    EngineHost.setField(ladder, "targetType", TransformLookAt.TargetType.Player);
    EngineHost.setField(ladder, "lookingObject", ladder.transform);
    return play;
  }

  static AdvancedLevelInfoScreen levelInfoScreen() {
    var info = new GameObject("level info").AddComponent<AdvancedLevelInfoScreen>();
    (info.controlsTilt, info.controlsButtons, info.playButton) = (child(info, "tilt"), child(info, "buttons"), child(info, "play"));
    (info.achevmenText, info.starsText) = (child(info, "achievements").AddComponent<Text>(), child(info, "stars").AddComponent<Text>());
    return info;
  }

  static void back() {
    Console.WriteLine("Key: back");
    EngineHost.press(KeyCode.Escape);
  }

  static void Main() {
    // Camera.main returns the object tagged MainCamera; at z -10 the camera sees the scene at z 0.
    var camera = new GameObject("camera") { tag = "MainCamera" };
    camera.AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
    var carSelect = new GameObject("car select").AddComponent<CarSelectScreenForwarder>();
    var levelSelect = new GameObject("level select").AddComponent<LevelSelectScreenForwarder>();
    var finish = new GameObject("level finished").AddComponent<LevelFinishedScreenForwarder>();
    var levelInfo = levelInfoScreen();
    var carUnlock = new GameObject("car unlock").AddComponent<CarUnlockScreen>();
    var play = playScreen();
    var scene = new GameObject("loader");
    // The object stays inactive while its fields are set, so the Loader does not start before
    // worlds, screens and config are in place; Loader.Start runs on the first frame.
    scene.SetActive(false);
    var loader = scene.AddComponent<Loader>();
    EngineHost.setField(loader, "worlds", new[] { world() });
    // Loader disables every screen after the first and enters screens[0], so car select must stay
    // first; it finds the other screens by type.
    EngineHost.setField(loader, "screens", new Screen[] { carSelect, levelSelect, finish, levelInfo, carUnlock, play });
    // FKRsGameConfig reads this file's car-select section for the carousel.
    var config = Path.Combine(AppContext.BaseDirectory, "Assets", "Configuration", "game-config.json");
    EngineHost.setField(loader, "gameConfig", new TextAsset(File.ReadAllText(config)));
    scene.SetActive(true);

    carSelect.carClick.subscribe(car => Console.WriteLine($"Chosen car: {car.prefab.iapData.defaultLanguageListing.title}"));
    // The first frame runs Loader.Start, which inits every screen and enters car select; the
    // carousel is looked up only after that.
    EngineHost.frame();
    var carousel = carSelect.currentScreen.GetComponentInChildren<Carousel>();
    // page counts from 0, hence the +1.
    carousel.page.subscribe(page => Console.WriteLine($"Car select page: {page + 1} of {carousel.elements.Count}"));

    var carButtons = carSelect.currentScreen.GetComponentsInChildren<CarButtonLockable>();
    Console.WriteLine("Click: Car 1 (locked)");
    // Car 1 costs 99 and is locked, so Loader shows the car unlock screen, pushing car select onto
    // its history if car select's disable returns true.
    EngineHost.click(carButtons[0].gameObject);
    // Escape makes Loader.Update return to the top of its history unless the current screen
    // handles back itself.
    back();
    Console.WriteLine("Click: next page");
    EngineHost.click(carSelect.currentScreen.GetComponentsInChildren<UIClickForwarder>().First(f => f.name == "next").gameObject);
    EngineHost.run(1);
    Console.WriteLine("Click: Car 5");
    // Car 5 is free and so unlocked, which makes Loader show level select.
    EngineHost.click(carButtons[4].gameObject);
    Console.WriteLine("Click: level 1");
    // The first button pushes LevelId(0); Loader refreshes the level info screen with it and then
    // shows that screen.
    EngineHost.click(levelSelect.currentScreen.levelButtons[0]);
    Console.WriteLine($"Level 1 achievements: {levelInfo.achevmenText.text}, completed: {levelInfo.starsText.text}");
    Console.WriteLine("Click: play");
    EngineHost.click(levelInfo.playButton);

    var fireEngine = (FirefighterCar) play.car;
    var cannon = fireEngine.GetComponentInChildren<FirefighterCannon>();
    Console.WriteLine("Hold: water");
    EngineHost.pointerDown(play.firefighterUI.water.gameObject);
    Console.WriteLine($"Cannon spraying: {cannon.water.emission.enabled}");
    Console.WriteLine("A fire comes within the cannon's reach");
    // FirefighterCannon makes any collider not on the car body's object its active target, and the
    // fire's collider is not on it.
    cannon.SendMessage("OnTriggerEnter2D", new GameObject("fire").AddComponent<Collider2D>());
    EngineHost.frame();
    Console.WriteLine($"Monkey button shown: {play.firefighterUI.monkey.gameObject.activeSelf}");
    Console.WriteLine("Click: monkey");
    EngineHost.click(play.firefighterUI.monkey.gameObject);
    // Unity names instantiated copies with a (Clone) suffix, and this lookup relies on that name.
    foreach (var monkey in EngineHost.objects.Where(g => g.name == "monkey(Clone)"))
      Console.WriteLine($"Monkey spawned at ({monkey.transform.position.x}, {monkey.transform.position.y})");
    Console.WriteLine("The fire engine drives onto the bridge");
    play.GetComponentInChildren<AnalyticsOnTrigger>().SendMessage("OnTriggerEnter2D", fireEngine.GetComponent<Collider2D>());
    Console.WriteLine("Release: water");
    EngineHost.pointerUp(play.firefighterUI.water.gameObject);
    Console.WriteLine($"Cannon spraying: {cannon.water.emission.enabled}");
    // Three presses walk back from play to level info, then to level select and then to car
    // select, each step taken only if the current screen does not handle back itself.
    for (var i = 0; i < 3; i++) back();
  }
}
