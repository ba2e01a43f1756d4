using System.Security.Cryptography;

namespace com.beltelor.Cryptography {
  public static class CryptUtil {
    /// <summary>
    /// Copies the modulus and exponent out of fixed offsets in an encoded public key; any key not
    /// laid out as a 2048-bit key with a 3-byte exponent yields wrong parameters or an index error.
    /// </summary>
    public static RSAParameters GetRsaParameters_2048_Bit_PKCS1_v1_5(
      byte[] publicKey
    ) {
      var ret = new RSAParameters();

      // All public keys for Google Wallet, Google OpenID, and
      // other services are 2048-bit RSA keys (256 bytes) with
      // an exponent of 65537 (24 bits).
      // See: http://developer.android.com/google/play/billing/billing_best_practices.html
      var keyOffset = 33;
      var keySize = 256;
      // Skips the 256 modulus bytes plus 2 header bytes, so the exponent starts at 33 + 256 + 2 =
      // 291.
      var exponentOffset = keyOffset + keySize + 2;
      var exponentSize = 3;

      var arrMod = new byte[keySize];

      for (var i = 0; i < keySize; i++)
        arrMod[i] = publicKey[keyOffset + i];

      var arrExp = new byte[exponentSize];
      for (var i = 0; i < exponentSize; i++)
        arrExp[i] = publicKey[exponentOffset + i];

      ret.Modulus = arrMod;
      ret.Exponent = arrExp;
      return ret;
    }

    /** Verifies signature made with 2048 bit RSA with PKCS1 v1.5 spec. */
    public static bool VerifySignature_2048_Bit_PKCS1_v1_5(
      byte[] data, byte[] signature, byte[] publicKey
    ) {
      // The data is hashed with SHA-1 here, and the deformatter is told SHA1 so it checks the
      // signature against that digest.
      var sha1 = SHA1.Create();

      var computedHash = sha1.ComputeHash(data);

      var rsaParameters = GetRsaParameters_2048_Bit_PKCS1_v1_5(publicKey);

      var rsa = new RSACryptoServiceProvider(2048);
      rsa.ImportParameters(rsaParameters);
      var formatter = new RSAPKCS1SignatureDeformatter(rsa);
      formatter.SetHashAlgorithm("SHA1");
      return formatter.VerifySignature(computedHash, signature);
    }
  }
}
