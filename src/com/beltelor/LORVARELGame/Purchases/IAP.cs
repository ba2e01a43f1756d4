using System;

namespace com.beltelor.LORVARELGame.Purchases {
  /// <summary>An in-app purchase item.</summary>
  [Serializable]
  public class IAP {
    public IAPListing defaultLanguageListing;
  }

  /// <summary>How an item is listed in the store, in one language.</summary>
  [Serializable]
  public class IAPListing {
    public string title;
  }
}
