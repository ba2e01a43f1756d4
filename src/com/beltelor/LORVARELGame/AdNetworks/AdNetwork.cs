namespace com.beltelor.LORVARELGame.AdNetworks {
  /// <summary>The ad networks, named in config as <see cref="AdNetworkNames.map"/> says.</summary>
  public enum AdNetwork {
    AdBuddiz, AdColony, AdMob, Appodeal, UnityAds, AppLovin, Chartboost, iAd, InMobi, Inneractive, RevMob,
    Vungle, MoPub, StartApp, Supersonic, Smaato, OGury, SuperAwesome, SuperAwesomeVideo, SupersonicVideo,
    InLocoMedia, Kidoz, AgeQuestion, TestNetwork, Wildtangent
  }
}
