/*
 * Builds the Google Play publishing JSON, which holds the app name, package, bundle version and
 * APK list, plus one entry per in-app purchase with its Android SKU, price and default-language
 * listing.
 */
using System.Collections.Generic;
using System.Linq;
using com.beltelor.LORVARELGame.Purchases;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Formats.MiniJSON;

namespace com.beltelor.LORVARELGame.BuildTools.Gradle {
  public static class GooglePlay {
    public static string publishInfoJson(
      List<string> apks, string productName, string bundleIdentifier, int bundleVersion, 
      IEnumerable<IAP> iaps
    ) {
      var dict = new Dictionary<string, object>();
      dict["application_name"] = productName;
      dict["package_name"] = bundleIdentifier;
      dict["bundle_version"] = bundleVersion;
      dict["apks"] = apks;
      dict["iaps"] = iaps.Select(toJson).ToList();
      return Json.Serialize(dict);
    }

    public static Dictionary<string, object> toJson(this IAP iap) {
      var dict = new Dictionary<string, object>();
      dict["sku"] = iap.androidSku;
      // Every price is sent in euro cents, with the currency fixed to EUR.
      dict["price"] = new Dictionary<string, object> {
        { "cents", iap.priceEuroCents },
        { "currency", "EUR" }
      };
      dict["listing"] = iap.defaultLanguageListing.toJson();
      return dict;
    }

    public static Dictionary<string, object> toJson(this IAPListing listing) {
      var dict = new Dictionary<string, object>();
      dict["title"] = listing.title;
      // An empty description is replaced by a single space.
      dict["description"] = listing.description.nonEmptyOpt().getOrElse(" ");
      return dict;
    }
  }
}
