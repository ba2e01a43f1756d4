using System;

namespace com.beltelor.LORVARELGame.Purchases {
  /// <summary>An in-app purchase as the store lists it.</summary>
  [Serializable]
  public class IAP {
    public string androidSku;
    /// <summary>Always in euro cents, whatever the store's local currency.</summary>
    public int priceEuroCents;
    public IAPListing defaultLanguageListing;
  }

  [Serializable]
  public class IAPListing {
    public string title, description;
  }
}
