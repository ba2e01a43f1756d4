/*
 * Tests that turn JSON config text into typed game settings and report bad keys by their full
 * path, round-trip the JSON reader and writer, build ad network emitters from config, wrap read
 * failures, keep a config cache on disk, parse and fetch geocoder answers, and route analytics
 * events. Some tests share process-wide state: Application.persistentDataPath,
 * Application.isEditor and the EngineHost frame loop, so the engine-bound tests call
 * EngineHost.reset first. Asynchronous results are pumped through the wait helper, which runs
 * engine frames until a Future completes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Assets.Code.Configuration;
using Assets.Code.Init;
using Assets.Code.Screens.enums;
using com.beltelor.GoogleAnalytics;
using com.beltelor.LORVARELGame.AdNetworks;
using com.beltelor.LORVARELGame.Configuration;
using com.beltelor.LORVARELGame.Data;
using com.beltelor.LORVARELGame.Services;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Configuration;
using com.beltelor.LORVARELLib.Formats.MiniJSON;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Logger;
using UnityEngine;
using Xunit;

/// <summary>Config, JSON, the config cache, ad network config, geocoding and analytics.</summary>
public class ConfigTest {
  /// <summary>JSON written with ' for ".</summary>
  static string j(string s) => s.Replace('\'', '"');

  /// <summary>
  /// Shared base document for the first test; each error case there swaps one substring of it, so
  /// every text it replaces must occur in it exactly as written.
  /// </summary>
  static readonly string gameJson = j(@"{'game': {
    'rate-us': {'delay-time': 2.5},
    'play-button-position': {'right': 10, 'top': 20, 'scale': 1.5},
    'general-settings': {
      'always-refresh-banner': true, 'show-banner-screens': ['Play', 'Car Select'],
      'show-no-ads-screens': ['Start'], 'show-offerwall-screens': [],
      'start-screen': {'more-games-enabled': true, 'rate-us-enabled': false}
    },
    'init': {'lorvarel-config-at-nth-level-load': 2, 'lorvarel-ads-at-nth-level-load': 3},
    'car-select': {
      'space-between-selected-and-adjacent-pages': 1.5, 'space-between-other-pages': 1,
      'selected-page-items-scale': 1.2, 'other-pages-items-scale': 0.8,
      'adjacent-to-selected-page-items-scale': 0.9, 'wrap-carousel-around': true, 'items-per-page': 4
    }
  }}");

  [Fact]
  public void gameConfigReadsEverySectionAndErrorsNameTheKey() {
    var cfg = new FKRsGameConfig(Config.parseJson(gameJson));
    Assert.Equal(2.5f, cfg.rateUs.delayTime);
    Assert.Equal(10f, cfg.playButtonPosNew.right);
    Assert.True(cfg.general.showBannerOnAllScreens);
    // Screen names in the JSON carry spaces, as 'Car Select' does, and map to enum members written
    // without them.
    Assert.Equal(new[] {ScreensEnum.Play, ScreensEnum.CarSelect}, cfg.general.showBannerScreens);
    Assert.Equal(new[] {ScreensEnum.Start}, cfg.general.offerWallScreens);
    Assert.True(cfg.general.moreGamesOnStartScreenEnabled);
    Assert.False(cfg.general.rateUsOnStartScreenEnabled);
    // Both init counts are read as unsigned ints, hence the 2u and 3u.
    Assert.Equal((2u, 3u), (cfg.init.lorvarelConfigAtNthLevelLoad, cfg.init.lorvarelAdsAtNthLevelLoad));
    Assert.Equal(1.5f, cfg.carSelectCfg.SpaceBetweenSelectedAndAdjacentPages);
    Assert.Equal(0.9f, cfg.carSelectCfg.AdjacentToSelectedPageItemsScale);
    Assert.Equal(4u, cfg.carSelectCfg.ItemsPerPage);

    // Local helper: edits one substring of the base JSON and returns whatever the constructor
    // throws, so each check below can inspect the message or the exception type.
    Exception error(string from, string to) =>
      Assert.ThrowsAny<Exception>(() => new FKRsGameConfig(Config.parseJson(gameJson.Replace(from, to))));
    // An unknown screen name and a negative value for an unsigned count both fail with a message
    // carrying the dotted path of the key, from the game root down.
    Assert.Contains("game.general-settings.show-banner-screens", error(j("'Car Select'"), j("'CarSelect'")).Message);
    Assert.Contains("game.car-select.items-per-page", error(j("'items-per-page': 4"), j("'items-per-page': -4")).Message);
    // Renaming rate-us-enabled to rate-us leaves start-screen without that key, which surfaces as
    // a KeyNotFoundException.
    Assert.IsType<KeyNotFoundException>(error("rate-us-enabled", "rate-us"));
  }

  [Fact]
  public void jsonReadsEveryKindOfValueWritesItBackAndRefusesMalformedText() {
    var text = @"{""s"":""q\""b\\n\u000aé"",""i"":-12,""d"":1.5,""l"":[true,false,null,{},[]]}";
    var o = (Dictionary<string, object>) Json.Deserialize(@"{ ""s"" : ""q\""b\\n\n\u00e9"", ""i"":-12, ""d"":15e-1,
      ""l"": [true, false, null, {}, []] }");
    // Integers come back boxed as long and numbers with a fraction or exponent as double, so they
    // compare against -12L and 1.5.
    Assert.Equal(-12L, o["i"]);
    Assert.Equal(1.5, o["d"]);
    Assert.Equal(text, Json.Serialize(o));
    // Each malformed text throws FormatException: a trailing comma, content after the value, an
    // unterminated string and a misspelt literal.
    foreach (var bad in new[] {"{\"a\":1,}", "[1] 2", "\"abc", "[tru]"})
      Assert.Throws<FormatException>(() => Json.Deserialize(bad));
  }

  [Fact]
  public void adNetworkNamesGoBothWaysAndTheEmitterCyclesItsConfiguredNetworks() {
    // Every enum value's name maps back to that same value through AdNetworkNames.map, so no two
    // values share a name.
    foreach (AdNetwork n in Enum.GetValues(typeof(AdNetwork))) Assert.Equal(n, AdNetworkNames.map[n.name()]);
    Assert.Equal("superawesome-video", AdNetwork.SuperAwesomeVideo.name());

    // Builds a banner emitter whose config has the given start-index and two networks: the first
    // with count 2, the second, named by the argument, with count 1.
    Fn<int, string, AdNetworkEmitter> emitter = (start, second) => AdNetworkEmitter.apply(
      AdNetworkEmitter.Type.Banner, Config.parseJson(j($@"{{'start-index': {start}, 'networks': [
        {{'name': 'admob', 'count': 2}}, {{'name': '{second}', 'count': 1}}]}}"))
    );
    // Counts 2 and 1 expand to the cycle first, first, second; starting at position 1 yields
    // first, second, first, first, second, and the Count cap ends the loop after five.
    var e = emitter(1, "vungle");
    var it = e.startIndex.GetEnumerator(e);
    var emitted = new List<AdNetwork>();
    while (emitted.Count < 5 && it.MoveNext()) emitted.Add(it.Current);
    Assert.Equal(new[] {AdNetwork.AdMob, AdNetwork.Vungle, AdNetwork.AdMob, AdNetwork.AdMob, AdNetwork.Vungle}, emitted);
    Assert.True(e.networkEnabled(AdNetwork.Vungle));
    Assert.False(e.networkEnabled(AdNetwork.Kidoz));
    // A start-index of -1 selects the random start variant instead of a fixed position.
    Assert.IsType<AdNetworkEmitter.RandomStartIndex>(emitter(-1, "kidoz").startIndex);
    // An unknown network name fails while the emitter is built.
    Assert.Throws<KeyNotFoundException>(() => emitter(0, "nope"));
  }

  [Fact]
  public void tryReadTurnsAThrowIntoAReadErrorNamingTheConfig() {
    var cfg = Config.parseJson("{\"n\": 5}");
    // tryRead runs the read; a successful getInt lands on the right side as Some(5).
    Assert.Equal(F.some(5), cfg.tryRead(() => cfg.getInt("n")).rightValue);
    // Reading the number as a string fails with InvalidCastException, which arrives on the left
    // side together with the config it was read from.
    var error = cfg.tryRead(() => cfg.getString("n")).leftValue.get;
    Assert.Same(cfg, error.config);
    Assert.IsType<InvalidCastException>(error.exception);
  }

  [Fact]
  public void configCacheStoresReadsBackAndErasesACorruptFile() {
    // A fresh temporary directory keeps files from earlier runs out; persistentDataPath is
    // process-wide.
    Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
    var path = LORVARELCache.pathFor(new CfgVer(3));
    // The version number 3 starts the cache file name, which lies directly under
    // persistentDataPath.
    Assert.Equal(Path.Combine(Application.persistentDataPath, "3_FKRs_android_.json"), (string) path);
    // With no file yet, read gives None.
    Assert.True(LORVARELCache.read(path, Log.defaultLogger).isEmpty);

    var cfg = new ConfigJsonWithSource("http://cfg", "{\"a\": \"b\"}");
    LORVARELCache.store(path, cfg, Log.defaultLogger);
    // A stored config reads back equal, its source URL included.
    Assert.Equal(F.some(cfg), LORVARELCache.read(path, Log.defaultLogger));

    // Text that is not Base64, and Base64 that is not a config, are both erased.
    foreach (var corrupt in new[] { "not base64!", "bm90IGpzb24=" }) {
      File.WriteAllText(path, corrupt);
      // Besides returning None, read deletes the unreadable file.
      Assert.True(LORVARELCache.read(path, Log.defaultLogger).isEmpty);
      Assert.False(File.Exists(path));
    }
  }

  [Fact]
  public void geocoderParsesAServiceLineAndKeepsABadOne() {
    // The answer is a comma-separated line whose fields may be quoted: the first is the IP, the
    // second the country code, lower-cased in the result, and a blank seventh field becomes None.
    Assert.Equal(
      new GeocoderServiceResult("1.2.3.4", "de", F.none<string>()),
      Geocoder.parseResponse("u", "\"1.2.3.4\",\"DE\",Germany,BE,Berlin,Berlin,\" \"").rightValue.get
    );
    // A malformed IP and a line with only six fields both come back as GeocodingInvalidContent
    // holding the url and the raw line.
    foreach (var bad in new[] {"1.2.3,DE,a,b,c,d,10115", "1.2.3.4,DE,a,b,c,d"})
      Assert.Equal(new GeocodingInvalidContent("u", bad), Geocoder.parseResponse("u", bad).leftValue.get);
  }

  /// <summary>
  /// Runs engine frames, sleeping 2 ms after each, for at most 2000 rounds or until the future
  /// completes, so callbacks that depend on frames get to run.
  /// </summary>
  static A wait<A>(Future<A> f) {
    for (var i = 0; i < 2000 && !f.isCompleted; i++) {
      EngineHost.frame();
      Thread.Sleep(2);
    }
    return f.value.get;
  }

  [Fact]
  public void geocodeAsksTheServiceAndExpiresWhenItDoesNotAnswer() {
    EngineHost.reset();
    // Binding port 0 lets the OS pick a free port; the listener is stopped at once so HttpListener
    // can take that port.
    var socket = new TcpListener(IPAddress.Loopback, 0);
    socket.Start();
    var url = $"http://127.0.0.1:{((IPEndPoint) socket.LocalEndpoint).Port}/";
    socket.Stop();
    using var server = new HttpListener();
    server.Prefixes.Add(url);
    server.Start();
    // Only the first request is answered, with a full seven-field line; the second geocode call
    // gets no reply.
    server.GetContextAsync().ContinueWith(t => {
      t.Result.Response.OutputStream.Write(Encoding.UTF8.GetBytes("\"1.2.3.4\",\"DE\",Germany,BE,Berlin,Berlin,10115"));
      t.Result.Response.Close();
    });

    // A very large timeout leaves room for the answer; the country comes back lower-cased and the
    // seventh field as Some.
    Assert.Equal(
      new GeocoderServiceResult("1.2.3.4", "de", F.some("10115")), wait(Geocoder.geocode(url, 1e6f)).rightValue.get
    );
    // No reply comes this time, so the 0.5 timeout ends in GeocodingExpired carrying the url.
    var expired = wait(Geocoder.geocode(url, 0.5f)).leftValue.get;
    Assert.Equal(url, Assert.IsType<GeocodingExpired>(expired).url);
  }

  /// <summary>
  /// Keeps every hit in arrival order so the test can see which calls reached the client.
  /// </summary>
  internal class Recorder : IGAClient {
    public readonly List<object> hits = new List<object>();
    public void Event(GAEvent data) => hits.Add(data);
    public void AppView(GAAppView data) => hits.Add(data);
    public void Item(GAItem data) => hits.Add(data);
    public void Timing(GATiming data) => hits.Add(data);
  }

  [Fact]
  public void buttonEventsReachTheClientOnlyOutsideTheEditor() {
    EngineHost.reset();
    var client = new Recorder();
    var loader = new LoaderAnalytics(client);
    new Analytics(loader).buttonEvent("Play");
    loader.AppView(new GAAppView("Play"));
    // From here nothing reaches the client: neither the Settings button event nor the timing hit,
    // so exactly two hits remain, the Play event first.
    Application.isEditor = true;
    new Analytics(loader).buttonEvent("Settings");
    loader.Timing(new GATiming());

    var hit = Assert.IsType<GAEvent>(client.hits[0]);
    // Button events go out with category Button, action Click and the button name as label.
    Assert.Equal(("Button", "Click", "Play"), (hit.category, hit.action, hit.label));
    Assert.IsType<GAAppView>(client.hits.Single(h => h != hit));
  }
}
