namespace PnConfigLib.HWCNBL.Utilities {
  using System;
  using System.Runtime.InteropServices;

  internal static class MD5Encryptor {
    // Create a CryptoAPI provider handle
    [DllImport("advapi32.dll")]
    private static extern bool CryptAcquireContext(out IntPtr cspHandle, string container, string provider, uint provType, uint flags);

    // Create a hash handle
    [DllImport("advapi32.dll")]
    private static extern bool CryptCreateHash(IntPtr cspHandle, uint algId, IntPtr keyHandle, uint flags, out IntPtr hashHandle);

    // Destroy the hash handle
    [DllImport("advapi32.dll")]
    private static extern bool CryptDestroyHash(IntPtr hashHandle);

    // Hash the supplied data
    [DllImport("advapi32.dll")]
    private static extern bool CryptHashData(IntPtr hashHandle, byte[] data, int dataLen, uint flags);

    // Gets the value of a hash parameter
    [DllImport("advapi32.dll", SetLastError = true)]
    private static extern bool CryptGetHashParam(IntPtr hashHandle, uint param, byte[] data, ref uint dataLen, uint flags);

    // Release the CryptoAPI provider handle
    [DllImport("advapi32.dll")]
    private static extern bool CryptReleaseContext(IntPtr cspHandle, uint flags);

    /// <summary>
    /// Computes the MD5 hash of the given string.
    /// </summary>
    /// <param name="strToEncrypt">The strToEncrypt.</param>
    /// <returns>True if succeeded. False if failed.</returns>
    public static bool Encrypt(string strToEncrypt, out byte[] encryptedStr) {
      // Characters outside ASCII are encoded as '?' before hashing, so distinct strings can hash
      // alike.
      if (strToEncrypt == null) {
        throw new ArgumentNullException("strToEncrypt");
      }
      var inputStrArr = System.Text.Encoding.ASCII.GetBytes(strToEncrypt);
      return Encrypt(inputStrArr, out encryptedStr);
    }

    /// <summary>
    /// Computes the MD5 hash of the given bytes.
    /// </summary>
    /// <param name="byteArrToEncrypt">The bytes to hash.</param>
    /// <returns>True if succeeded. False if failed.</returns>
    public static bool Encrypt(byte[] byteArrToEncrypt, out byte[] encryptedStr) {
      if (byteArrToEncrypt == null) {
        throw new ArgumentNullException("byteArrToEncrypt");
      }
      const uint Zero = 0;

      var pcbHash = Zero;

      encryptedStr = new byte[0];

      try {
        IntPtr cspHandle;

        // Provider type 1 with flag 0xf0000000 requests a context with no key container, since
        // only hashing is done.
        if (!CryptAcquireContext(out cspHandle, null, "Microsoft Base Cryptographic Provider v1.0", 1, 0xf0000000)) {
          System.Diagnostics.Debug.Fail("MD5Encryptor: CryptAcquireContext failed.");

          return false;
        }

        // Create a hash handle
        IntPtr hashHandle;

        // The early returns below leave the provider handle, and the hash handle once created,
        // unreleased.
        if (!CryptCreateHash(cspHandle, 0x00008003 /* CALG_MD5 */, IntPtr.Zero, Zero, out hashHandle)) {
          System.Diagnostics.Debug.Fail("MD5Encryptor: CryptCreateHash failed.");

          return false;
        }


        // Hash the supplied data
        if (!CryptHashData(hashHandle, byteArrToEncrypt, byteArrToEncrypt.Length, 0)) {
          System.Diagnostics.Debug.Fail("MD5Encryptor: CryptHashData failed.");

          return false;
        }

        // Retrieve the hash itself
        if (!CryptGetHashParam(hashHandle, 0x00000002 /* HP_HASHVAL */,
                                           encryptedStr, ref pcbHash, Zero)) {
          // Reading the last error works only because this import sets SetLastError = true.
          if (Marshal.GetLastWin32Error() == 234 /* ERROR_MORE_DATA */) {
            encryptedStr = new byte[pcbHash];

            if (!CryptGetHashParam(hashHandle, 0x00000002 /* HP_HASHVAL */,
                                               encryptedStr, ref pcbHash, Zero)) {
              System.Diagnostics.Debug.Fail("MD5Encryptor: CryptGetHashParam failed.");

              return false;
            }
          }
        }

        // Destroy the hash
        CryptDestroyHash(hashHandle);

        // Release the provider handle
        CryptReleaseContext(cspHandle, Zero);

        return true;
      }
      catch (DllNotFoundException DllNotFoundException) {
        System.Diagnostics.Debug.Fail("MD5Encryptor: 'advapi32.dll' cannot be found. " +
                                      DllNotFoundException.Message);

        return false;
      }
    }
  }
}
