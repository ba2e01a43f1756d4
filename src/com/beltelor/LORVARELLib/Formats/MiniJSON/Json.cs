/*
 * Converts between JSON text and plain values with a recursive-descent parser and a writer.
 * Deserialize parses one value from the start, then allows only trailing white space; Serialize
 * dispatches on runtime type in write, recursing into containers. The writer puts a comma after
 * every element and close swaps the last one for the bracket, so an empty container stays {} or
 * [].
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace com.beltelor.LORVARELLib.Formats.MiniJSON {
  /// <summary>
  /// JSON text to and from plain values: objects are Dictionary&lt;string, object&gt;, arrays
  /// List&lt;object&gt;, numbers long when written without fraction or exponent and double
  /// otherwise, then strings, bools and null.
  /// </summary>
  public static class Json {
    /// <summary>Throws a FormatException on malformed text.</summary>
    public static object Deserialize(string json) {
      var p = new Parser(json);
      var value = p.value();
      // Text after the first value fails here: for "1 2" the error reports position 2.
      return p.next() == '\0' ? value : throw p.error("end");
    }

    /// <summary>Any dictionary is an object and any other enumerable an array.</summary>
    public static string Serialize(object o) {
      var sb = new StringBuilder();
      write(sb, o);
      return sb.ToString();
    }

    static void write(StringBuilder sb, object o) {
      switch (o) {
        case null: sb.Append("null"); break;
        case bool b: sb.Append(b ? "true" : "false"); break;
        case string s: writeString(sb, s); break;
        // Dictionaries are matched before IEnumerable because every IDictionary is also
        // enumerable; keys go through ToString.
        case IDictionary d:
          sb.Append('{');
          foreach (DictionaryEntry e in d) {
            writeString(sb, e.Key.ToString());
            sb.Append(':');
            write(sb, e.Value);
            sb.Append(',');
          }
          close(sb, '}');
          break;
        case IEnumerable list:
          sb.Append('[');
          foreach (var e in list) {
            write(sb, e);
            sb.Append(',');
          }
          close(sb, ']');
          break;
        // Invariant culture keeps a dot as decimal mark; a double 1.0 prints as 1 and so parses
        // back as a long.
        case IFormattable n: sb.Append(n.ToString(null, CultureInfo.InvariantCulture)); break;
        default: writeString(sb, o.ToString()); break;
      }
    }

    /// <summary>Puts the bracket in place of the trailing comma, if any.</summary>
    static void close(StringBuilder sb, char bracket) {
      if (sb[sb.Length - 1] == ',') sb.Length--;
      sb.Append(bracket);
    }

    static void writeString(StringBuilder sb, string s) {
      sb.Append('"');
      foreach (var c in s)
        sb.Append(c == '"' || c == '\\' ? "\\" + c : c < ' ' ? $"\\u{(int) c:x4}" : c.ToString());
      sb.Append('"');
    }

    class Parser {
      /// <summary>
      /// \G pins the match to the index given to Match, so no input is skipped; a leading + or a
      /// bare dot does not match.
      /// </summary>
      static readonly Regex number = new Regex(@"\G-?\d+(\.\d+)?([eE][+-]?\d+)?");
      readonly string s;
      int i;

      public Parser(string s) { this.s = s; }

      public FormatException error(string expected) => new FormatException($"JSON: {expected} expected at {i}");

      /// <summary>Skips white space; '\0' at the end.</summary>
      public char next() {
        while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
        return i < s.Length ? s[i] : '\0';
      }

      bool eat(char c) {
        if (next() != c) return false;
        i++;
        return true;
      }

      void expect(char c) { if (!eat(c)) throw error($"'{c}'"); }

      char take() => i < s.Length ? s[i++] : throw error("more");

      public object value() {
        if (eat('{')) {
          var d = new Dictionary<string, object>();
          if (eat('}')) return d;
          do {
            var key = str();
            expect(':');
            // A repeated key keeps its last value.
            d[key] = value();
          } while (eat(','));
          expect('}');
          return d;
        }
        if (eat('[')) {
          var l = new List<object>();
          // Empty containers return at once; otherwise [1,] fails, as value then finds ']', which
          // no case or the number pattern accepts.
          if (eat(']')) return l;
          do l.Add(value()); while (eat(','));
          expect(']');
          return l;
        }
        switch (next()) {
          case '"': return str();
          case 't': return word("true", true);
          case 'f': return word("false", false);
          case 'n': return word("null", null);
        }
        var m = number.Match(s, i);
        if (!m.Success) throw error("value");
        i += m.Length;
        // A fraction or an exponent makes a double: 12 gives long 12, while 12.0 and 1e3 give
        // doubles.
        return m.Groups[1].Success || m.Groups[2].Success
          ? double.Parse(m.Value, CultureInfo.InvariantCulture)
          : (object) long.Parse(m.Value, CultureInfo.InvariantCulture);
      }

      object word(string w, object value) {
        if (string.CompareOrdinal(s, i, w, 0, w.Length) != 0) throw error(w);
        i += w.Length;
        return value;
      }

      string str() {
        expect('"');
        var sb = new StringBuilder();
        for (var c = take(); c != '"'; c = take()) {
          if (c == '\\') {
            c = take();
            // The four hex() calls run left to right, so the first digit lands in the top bits;
            // any other escaped char, such as / or a quote, is kept as is.
            c = c == 'n' ? '\n' : c == 't' ? '\t' : c == 'r' ? '\r' : c == 'b' ? '\b' : c == 'f' ? '\f'
              : c == 'u' ? (char) (hex() << 12 | hex() << 8 | hex() << 4 | hex()) : c;
          }
          sb.Append(c);
        }
        return sb.ToString();
      }

      /// <summary>
      /// Uri.FromHex accepts 0-9, a-f and A-F and throws ArgumentException on anything else.
      /// </summary>
      int hex() => Uri.FromHex(take());
    }
  }
}
