using System;
using System.Text;
using com.beltelor.LORVARELLib.Functional;

namespace com.beltelor.LORVARELLib.Extensions {
  public static class StringExts {
    /// <summary>None for null or "".</summary>
    public static Option<string> nonEmptyOpt(this string s) => string.IsNullOrEmpty(s) ? F.none<string>() : F.some(s);
    public static bool isEmpty(this string s) => s.Length == 0;
    /// <summary>Base64 of the UTF-8 bytes; <see cref="fromBase64"/> reverses it.</summary>
    public static string toBase64(this string s) => Convert.ToBase64String(Encoding.UTF8.GetBytes(s));
    public static string fromBase64(this string s) => Encoding.UTF8.GetString(Convert.FromBase64String(s));
  }
}
