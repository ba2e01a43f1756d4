/*
 * geocode fetches the URL, parses the comma-separated reply with parseResponse and caps the wait
 * with a timeout, folding fetch errors, bad content and expiry into one GeocodingError Left. Three
 * error classes record which step failed; only GeocodingInvalidContent has value equality, on its
 * URL and text.
 */
using System;
using System.Text.RegularExpressions;
using com.beltelor.LORVARELGame.Data;
using com.beltelor.LORVARELLib;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.Functional;
using UnityEngine;
using static com.beltelor.LORVARELLib.Functional.EitherExts;
using static com.beltelor.LORVARELLib.Extensions.IListExts;
using static com.beltelor.LORVARELLib.Extensions.StringExts;

namespace com.beltelor.LORVARELGame.Services {
  public class GeocodingWWWError : GeocodingError {
    /// <summary>
    /// The URL is read from the request held inside the error, not stored separately.
    /// </summary>
    public string url => error.www.url;
    public readonly WWWError error;

    public GeocodingWWWError(WWWError error) { this.error = error; }

    public override string ToString() {
      return $"{nameof(GeocodingWWWError)}[{nameof(url)}: {url}, {nameof(error)}: {error}]";
    }
  }

  public class GeocodingExpired : GeocodingError {
    public string url { get; }
    public readonly Duration timeout;

    public GeocodingExpired(string url, Duration timeout) {
      this.url = url; this.timeout = timeout;
    }

    public override string ToString() {
      return $"{nameof(GeocodingExpired)}[{url}, {timeout}]";
    }
  }

  public class GeocodingInvalidContent : GeocodingError, IEquatable<GeocodingInvalidContent> {
    public string url { get; }
    public readonly string text;

    public GeocodingInvalidContent(string url, string text) {
      this.url = url; this.text = text;
    }

    public bool Equals(GeocodingInvalidContent other) {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      return string.Equals(text, other.text) && string.Equals(url, other.url);
    }

    public override bool Equals(object obj) {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      // An exact type match is required, so an instance of a subclass never equals a base
      // instance.
      if (obj.GetType() != GetType()) return false;
      return Equals((GeocodingInvalidContent) obj);
    }

    public override int GetHashCode() {
      unchecked {
        // Null strings hash as 0, and unchecked lets the multiply wrap instead of throwing.
        return ((text != null ? text.GetHashCode() : 0) * 397)
             ^ (url != null ? url.GetHashCode() : 0);
      }
    }

    public static bool operator ==(GeocodingInvalidContent left, GeocodingInvalidContent right) {
      // object.Equals handles nulls on either side before calling the virtual Equals.
      return Equals(left, right);
    }

    public static bool operator !=(GeocodingInvalidContent left, GeocodingInvalidContent right) {
      return !Equals(left, right);
    }

    public override string ToString() {
      return $"{nameof(GeocodingInvalidContent)}[{nameof(url)}: {url}, {nameof(text)}: {text}]";
    }
  }

  public static class Geocoder {
    public static readonly Regex ipAddr = new Regex(@"\b\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}\b");

    public static Future<Either<GeocodingError, GeocoderServiceResult>> geocode(
      string geocodingUrl, float geocodingTimeout
    ) {
      var futureWwwE = new WWW(geocodingUrl).wwwFuture();
      // A failed request becomes a Left GeocodingWWWError. A received body goes through
      // parseResponse, and only its Left is widened to GeocodingError.
      var busyFuture = futureWwwE.map(wwwE => wwwE.fold(err => {
        return Either<GeocodingError, GeocoderServiceResult>.Left(new GeocodingWWWError(err));
      }, www => {
        var coordinatesE = parseResponse(geocodingUrl, www.text);
        return coordinatesE.mapLeft(a => (GeocodingError) a);
      }));
      // When geocodingTimeout runs out first, a GeocodingExpired is produced instead, holding the
      // URL and the timeout as a Duration.
      var timeouted = busyFuture.timeout(
        geocodingTimeout, () => new GeocodingExpired(geocodingUrl, new Duration(geocodingTimeout))
      );
      // Otherwise we'd have Either<Left(Either)>
      return timeouted.map(e => e.flatten());
    }

    public static Either<GeocodingInvalidContent, GeocoderServiceResult> parseResponse(
      string url, string text
    ) {
      var values = text.Replace("\"", "").Split(',');

      // The nested loops over optional fields reach the return only when field 0 is present and
      // matches ipAddr and fields 1 and 6 exist, so a reply with fewer than seven fields falls
      // through to Left. A blank zip field still succeeds, with no zip.
      foreach (var ip in @get(values, 0).filter(ipAddr.IsMatch))
      foreach (var countryCode in @get(values, 1))
      foreach (var zipCode in @get(values, 6))
      return Either<GeocodingInvalidContent, GeocoderServiceResult>.Right(
        new GeocoderServiceResult(ip, countryCode.ToLower(), zipCode.Trim().nonEmptyOpt())
      );
      return Either<GeocodingInvalidContent, GeocoderServiceResult>.Left(
        new GeocodingInvalidContent(url, text)
      );
    }
  }
}
