/*
 * Converts between numbers and uppercase base-36 strings, using the digits 0-9 then A-Z. Decode
 * reads digits from the right, and Encode emits remainders and then reverses them.
 */
using System;
using System.Linq;
using System.Text;
using Object = UnityEngine.Object;

namespace com.beltelor.LORVARELLib.Utilities {
  public class Base36 {
    const string Clist = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
    static readonly char[] Clistarr = Clist.ToCharArray();

    public static long Decode(string inputString) {
      long retVal = 0;
      int pos = 0;

      for (int i = inputString.Length-1; i >= 0; i--) {
        var val = inputString[i];
        var charValue = Clist.IndexOf(val);
        // Example: "1Z" gives 35*1 + 1*36 = 71. A lowercase letter or any other character makes
        // the whole result -1.
        if (charValue > -1) retVal += charValue * (long) Math.Pow(Clist.Length, pos);
        else return -1; // invalid character
        pos++;
      }

      return retVal;
    }

    public static string Encode(ulong inputNumber) {
      var sb = new StringBuilder();

      do {
        // Digits come out least significant first, hence the reversal at the end; the do loop
        // makes zero encode as "0".
        sb.Append(Clistarr[inputNumber % (ulong) Clist.Length]);
        inputNumber /= (ulong) Clist.Length;
      } while (inputNumber != 0);

      return Reverse(sb.ToString());
    }

    public static string Reverse(string s) {
      var charArray = s.ToCharArray();
      Array.Reverse(charArray);
      return new string(charArray);
    }
  }
}
