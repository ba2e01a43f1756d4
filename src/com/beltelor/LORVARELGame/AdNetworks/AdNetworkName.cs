/*
 * Maps each ad network to a lowercase config name and back, and builds carousel emitters of ad
 * networks from config. The config-driven apply reads a start index and a list of network
 * sub-configs, turns each sub-config's name into a network through the reverse lookup, and pairs
 * it with its count. It then hands these to the second apply. That method picks a StartIndex
 * strategy: a fixed position when the index is zero or more, a random skip otherwise. The strategy
 * calls back into the emitter to decide where enumeration of the carousel begins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.beltelor.LORVARELLib.Collection;
using com.beltelor.LORVARELLib.Configuration;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Logger;

namespace com.beltelor.LORVARELGame.AdNetworks {
  public static class AdNetworkNames {
    public static string name(this AdNetwork network) {
      // Forward lookup, from network to string.
      return map[network];
    }

    /// <summary>
    /// Both directions are used: name() reads network to string, and the config-driven apply reads
    /// string to network.
    /// </summary>
    public static readonly BiMap<AdNetwork, string> map = new BiMap<AdNetwork, string> {
      {AdNetwork.AdBuddiz, "adbuddiz"},
      {AdNetwork.AdColony, "adcolony"},
      {AdNetwork.AdMob, "admob"},
      {AdNetwork.Appodeal, "appodeal"},
      {AdNetwork.UnityAds, "unityads"},
      {AdNetwork.AppLovin, "applovin"},
      {AdNetwork.Chartboost, "chartboost"},
      {AdNetwork.iAd, "iad"},
      {AdNetwork.InMobi, "inmobi"},
      {AdNetwork.Inneractive, "inneractive"},
      {AdNetwork.RevMob, "revmob"},
      {AdNetwork.Vungle, "vungle"},
      {AdNetwork.MoPub, "mopub"},
      {AdNetwork.StartApp, "startapp"},
      {AdNetwork.Supersonic, "supersonic"},
      {AdNetwork.Smaato, "smaato"},
      {AdNetwork.OGury, "ogury"},
      {AdNetwork.SuperAwesome, "superawesome"},
      {AdNetwork.SuperAwesomeVideo, "superawesome-video"},
      {AdNetwork.SupersonicVideo, "supersonic-video"},
      {AdNetwork.InLocoMedia, "inlocomedia"},
      {AdNetwork.Kidoz, "kidoz"},
      {AdNetwork.AgeQuestion, "age-question"},
      {AdNetwork.TestNetwork, "test-network"},
      {AdNetwork.Wildtangent, "wildtangent"},
    };
  }

  public class AdNetworkEmitter : CarouselEmitter<AdNetwork>{
    public readonly StartIndex startIndex;
    public readonly Type type;

    public enum Type : byte { Banner, Interstitial, Incentivized }

    public static AdNetworkEmitter apply(Type type, IConfig config) {
      // A negative value here selects a random start in the second apply.
      var startIndex = config.getInt("start-index");
      // Each sub-config supplies a "name", resolved through the string-to-network side of the map,
      // and a "count", paired with it into a tuple.
      var nets = config.getSubConfigList("networks").Select(c =>
        F.t(AdNetworkNames.map[c.getString("name")], c.getInt("count"))
      );
      return apply(type, startIndex, nets);
    }

    public static AdNetworkEmitter apply(
      Type type, int startIndex, IEnumerable<Tpl<AdNetwork, int>> networks
    ) {
      // For example, start-index 2 gives StaticStartIndex(2), while -1 gives RandomStartIndex.
      var emit = new AdNetworkEmitter(type, startIndex >= 0
        ? (StartIndex) new StaticStartIndex(startIndex)
        : new RandomStartIndex(),
        networks
      );
      // The check keeps the interpolated string from being built when debug logging is off.
      if (Log.isDebug) Log.rdebug($"AdNetworkEmitter for {type} : {emit}");
      return emit;
    }

    public AdNetworkEmitter(
      Type type, StartIndex startIndex, IEnumerable<Tpl<AdNetwork, int>> counts
    ) : base(counts) {
      this.startIndex = startIndex;
      this.type = type;
    }

    public override string ToString() =>
      $"AdNetworkEmmiter[{type}, {startIndex}, counts: {itemsWithCounts.asString()}]";

    /// <summary>
    /// Linear scan over the base class's items: returns true as soon as any entry's item equals the
    /// network.
    /// </summary>
    public bool networkEnabled(AdNetwork network) {
      foreach (var t in itemsWithCounts) if (t._1 == network) return true;
      return false;
    }

    public class StaticStartIndex : StartIndex {
      public readonly int index;
      public StaticStartIndex(int index) { this.index = index; }

      /// <summary>
      /// Begins enumeration at the stored index of the carousel.
      /// </summary>
      public IEnumerator<AdNetwork> GetEnumerator(CarouselEmitter<AdNetwork> ce) =>
        ce.GetEnumerator(index);

      public override string ToString() => $"StaticStartIndex({index})";
    }

    public class RandomStartIndex : StartIndex {
      /// <summary>
      /// Delegates the random starting position to the emitter's random-skip enumerator.
      /// </summary>
      public IEnumerator<AdNetwork> GetEnumerator(CarouselEmitter<AdNetwork> ce) =>
        ce.GetRandomSkipEnumerator();
    }

    /// <summary>
    /// Strategy that chooses how a carousel's enumeration starts.
    /// </summary>
    public interface StartIndex {
      IEnumerator<AdNetwork> GetEnumerator(CarouselEmitter<AdNetwork> ce);
    }
  }
}
