/*
 * Tests library pieces: line intersection, a blocking wait on work done on another thread, delayed
 * subsystem start-up, a light tween, the frame-rate counter, an event forwarder, futures, Option's
 * || operator, reactive subjects and the coroutine interval. Tests that touch the engine call
 * EngineHost.reset and advance time with EngineHost.frame, setting frameSeconds to choose how long
 * each frame lasts.
 */
using System.Collections.Generic;
using System.Threading;
using Assets.Code.Init;
using Assets.MiniScripts.Util;
using Assets.Vendor.LORVARELLib.Components.Forwarders;
using Assets.Vendor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELGame;
using com.beltelor.LORVARELLib;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Logger;
using com.beltelor.LORVARELLib.Reactive;
using com.beltelor.LORVARELLib.Utilities;
using UnityEngine;
using Xunit;
using Exception = System.Exception;

public class LibTest {
  [Fact]
  public void lineIntersectionGivesThePointAndNoneForParallelLines() {
    // The diagonals of the square from (0,0) to (2,2) cross at (1,1).
    Assert.Equal(
      F.some(new Vector2(1, 1)),
      MathUtils.LineIntersectionPoint(new Vector2(0, 0), new Vector2(2, 2), new Vector2(0, 2), new Vector2(2, 0))
    );
    // Both lines have slope 1 and different offsets, so there is no point.
    Assert.True(MathUtils.LineIntersectionPoint(
      new Vector2(0, 0), new Vector2(1, 1), new Vector2(0, 1), new Vector2(1, 2)
    ).isEmpty);
  }

  /// <summary>
  /// Adapts a lambda to OtherThreadExecutor so each case decides when, and on which thread, the
  /// callbacks run.
  /// </summary>
  class Executor : OtherThreadExecutor<int> {
    readonly System.Action<Act<int>, Act<Exception>> run;
    public Executor(System.Action<Act<int>, Act<Exception>> run) { this.run = run; }
    public void execute(Act<int> onSuccess, Act<Exception> onError) => run(onSuccess, onError);
  }

  [Fact]
  public void syncOtherThreadOpWaitsForTheResultRethrowsTheErrorAndGivesUpAtItsTimeout() {
    // Success arrives 20 ms later from a new thread; execute blocks until then and returns 5.
    Assert.Equal(5, new SyncOtherThreadOp<int>(new Executor((ok, _) => new Thread(() => {
      Thread.Sleep(20);
      ok(5);
    }).Start())).execute());
    var error = new System.InvalidOperationException();
    // An error passed to the callback is rethrown by execute as that same instance.
    Assert.Same(error, Assert.Throws<System.InvalidOperationException>(
      () => new SyncOtherThreadOp<int>(new Executor((_, err) => err(error))).execute()
    ));
    // Neither callback is ever called, so the timeout of 30 ends the wait with TimeoutException.
    Assert.Throws<System.TimeoutException>(() => new SyncOtherThreadOp<int>(new Executor((_, _) => {}), 30).execute());
  }

  /// <summary>
  /// The cache reader records "cache" in calls each time it runs, so a test can tell whether the
  /// cache was read.
  /// </summary>
  static IDelayedInitSubsystem<int> subsystem(
    Future<int> backing, Option<int> cached, Fn<int, Option<int>> mapper, List<string> calls
  ) => DelayedInitSubsystem.a(backing, () => {
    calls.Add("cache");
    return cached;
  }, mapper, "test", Log.defaultLogger);

  [Fact]
  public void delayedInitSubsystemInitsFromTheBackingFutureThenTheCacheAndNeverAfterTheMapperSaidNone() {
    var calls = new List<string>();
    var backing = Future<int>.async(out var promise);
    promise.complete(3);
    // The backing future already holds 3, so tryInit maps it to 30 and never reads the cache.
    var fromBacking = subsystem(backing, F.some(4), i => F.some(i * 10), calls);
    ((ITryInitSubsystem) fromBacking).tryInit();
    Assert.Equal(F.some(30), fromBacking.future.value);
    Assert.Empty(calls);

    var pending = Future<int>.async(out var pendingPromise);
    // The backing future is still pending, so tryInit falls back to the cached 4, mapped to 40.
    var fromCache = subsystem(pending, F.some(4), i => F.some(i * 10), calls);
    ((ITryInitSubsystem) fromCache).tryInit();
    Assert.Equal(F.some(40), fromCache.future.value);

    // The mapper gives None for every value, so neither the cached 4 nor the later backing 5
    // completes the future.
    var refused = subsystem(pending, F.some(4), _ => F.none<int>(), calls);
    ((ITryInitSubsystem) refused).tryInit();
    pendingPromise.complete(5);
    ((ITryInitSubsystem) refused).tryInit();
    Assert.False(refused.future.isCompleted);
  }

  [Fact]
  public void tweenReachesItsEndValueOverFrames() {
    EngineHost.reset();
    // Each frame covers 0.25 s; after three frames the intensity is halfway at 2, and after three
    // more it is exactly the end value 3.
    EngineHost.frameSeconds = 0.25f;
    var go = new GameObject("light");
    var light = go.AddComponent<Light>();
    light.intensity = 1;
    var tween = go.AddComponent<TweenLightIntensity>();
    EngineHost.setField(tween, "intensity", 3f);
    tween.StartTween(1);
    EngineHost.frame(3);
    Assert.Equal(2f, light.intensity, 3);
    EngineHost.frame(3);
    Assert.Equal(3f, light.intensity);
  }

  [Fact]
  public void fpsPublishesTheFrameRateOfTheLastHalfSecondWhateverTheTimeScale() {
    EngineHost.reset();
    // At 0.02 s per frame the counter reads 50 from the first read.
    EngineHost.frameSeconds = 0.02f;
    var fps = FPS.fps;
    Assert.Equal(50f, fps.value, 2);
    EngineHost.frameSeconds = 0.05f;
    // Frames of 0.05 s mean 20 per second; halving timeScale leaves the reading at 20, and 25
    // frames cover 1.25 s, well past the half-second window.
    Time.timeScale = 0.5f;
    EngineHost.frame(25);
    Assert.Equal(20f, fps.value, 2);
  }

  [Fact]
  public void onMouseDownForwarderPushesOnTheEngineMessage() {
    EngineHost.reset();
    var go = new GameObject("button");
    var pushes = 0;
    go.AddComponent<OnMouseDownForwarder>().onMouseDown.subscribe(_ => pushes++);
    // The engine message alone triggers the push; one message gives exactly one.
    go.SendMessage("OnMouseDown");
    Assert.Equal(1, pushes);
  }

  [Fact]
  public void fakeBatchOnlyLogsTheRedeemedCode() {
    // Console output is captured and restored in finally, so a failure cannot leave stdout
    // redirected.
    var output = new System.IO.StringWriter();
    var stdout = System.Console.Out;
    System.Console.SetOut(output);
    try { BatchSupport.init(new BatchCfg("a", "i", BatchCfg.SetupCallbacks.empty)).redeemCode("CODE"); }
    finally { System.Console.SetOut(stdout); }
    Assert.Contains("FakeBatchOps: redeemCode(CODE)", output.ToString());
  }

  [Fact]
  public void optionOrKeepsTheLeftValueAndReadsTheRightOnlyForNone() {
    // fail throws if it is ever called, so the first check proves || skips its right side when the
    // left is Some.
    Option<int> fail() => throw new Exception("right side read");
    Assert.Equal(F.some(1), F.some(1) || fail());
    Assert.Equal(F.some(2), F.none<int>() || F.some(2));
  }

  [Fact]
  public void futureCompletesOnce() {
    var future = Future<int>.async(out var promise);
    var got = new List<int>();
    future.onComplete(got.Add);
    promise.complete(1);
    // A second complete throws IllegalStateException and the stored value stays 1.
    Assert.Throws<IllegalStateException>(() => promise.complete(2));
    // A callback added after completion runs straight away with the stored value, hence two 1s.
    future.onComplete(got.Add);
    Assert.Equal(new[] {1, 1}, got);
    Assert.Equal(F.some(1), future.value);
  }

  [Fact]
  public void subjectPushesOnlyNewEventsWhileRxRefStartsWithItsValueAndPushesEverySet() {
    var subject = new Subject<int>();
    var rx = RxRef.a(1);
    var fromSubject = new List<int>();
    var fromRx = new List<int>();
    subject.subscribe(fromSubject.Add);
    rx.subscribe(fromRx.Add);
    // Setting the value rx already holds still pushes, and its subscriber had already been given
    // the starting 1.
    subject.push(2);
    rx.value = 1;
    Assert.Equal(new[] {2}, fromSubject);
    Assert.Equal(new[] {1, 1}, fromRx);
  }

  [Fact]
  public void subscribeWhileAliveEndsWithItsOwner() {
    EngineHost.reset();
    var owner = new GameObject("owner").AddComponent<OnMouseDownForwarder>();
    var subject = new Subject<int>();
    var got = new List<int>();
    subject.subscribeWhileAlive(owner, got.Add);
    subject.push(1);
    // Destroying the owner's object ends the subscription, so the push of 2 is not seen.
    Object.Destroy(owner.gameObject);
    subject.push(2);
    Assert.Equal(new[] {1}, got);
  }

  [Fact]
  public void coroutineIntervalStepsOncePerFrameAndEndsAtOne() {
    EngineHost.reset();
    // A one-second interval at 0.3 s per frame gives five values, the first 0 before any time
    // passes and the last exactly 1.
    EngineHost.frameSeconds = 0.3f;
    var steps = new List<float>();
    foreach (var p in new CoroutineInterval(1f.seconds(), TimeScale.Unity)) {
      steps.Add(p.value);
      EngineHost.frame();
    }
    Assert.Equal(5, steps.Count);
    Assert.Equal(0f, steps[0]);
    Assert.Equal(1f, steps[4]);
  }
}
