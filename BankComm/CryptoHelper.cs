/// <summary>
/// Encrypts and unpacks payloads with one shared Rijndael cipher and an HMAC-SHA256 tag placed
/// after the ciphertext. Init sets the key, IV and MAC key used in both directions. Encrypt appends
/// the 32-byte tag; Decrypt checks the tag before decrypting. Each failing step throws a
/// RemoteException with its own error code.
/// </summary>
internal static class CryptoHelper
{
  /// <summary>
  /// Both instances are shared statics, so concurrent use from several threads shares one cipher
  /// and one MAC.
  /// </summary>
  private static System.Security.Cryptography.RijndaelManaged cipher = new System.Security.Cryptography.RijndaelManaged();
  private static System.Security.Cryptography.HMACSHA256 mac = new System.Security.Cryptography.HMACSHA256();
  private const int MacLength = 32;

  internal static void Init(byte[] key, byte[] iv, byte[] macKey)
  {
    try
    {
      cipher.Key = key;
      cipher.IV = iv;
      mac.Key = macKey;
    }
    catch (System.Exception exception)
    {
      // If a later assignment fails, the earlier ones stay in place.
      throw new RemoteException(BankComm.RemoteErr.ENC_INIT_ERROR, exception);
    }
  }

  /// <summary>
  /// The ciphertext followed by its HMAC-SHA256.
  /// </summary>
  internal static byte[] Encrypt(byte[] plain)
  {
    try
    {
      using (var encryptor = cipher.CreateEncryptor())
      {
        // The cipher's padding extends the input to whole blocks, so empty input still yields one
        // block.
        var encrypted = encryptor.TransformFinalBlock(plain, 0, plain.Length);
        return Framer.Join(new [] { encrypted, mac.ComputeHash(encrypted) });
      }
    }
    catch (System.Exception exception)
    {
      throw new RemoteException(BankComm.RemoteErr.ENC_ERROR, exception);
    }
  }

  internal static byte[] Decrypt(byte[] data)
  {
    var length = data.Length - MacLength;
    // Input shorter than the 32-byte tag is rejected; exactly 32 bytes leaves an empty ciphertext.
    if (length < 0)
    {
      throw new RemoteException(BankComm.RemoteErr.WRONG_ENC_HASH);
    }

    var hash = mac.ComputeHash(data, 0, length);
    for (var i = 0; i < MacLength; i++)
    {
      if (hash[i] != data[length + i])
      {
        throw new RemoteException(BankComm.RemoteErr.WRONG_ENC_HASH);
      }
    }

    try
    {
      using (var decryptor = cipher.CreateDecryptor())
      {
        // This runs only after all 32 tag bytes have matched.
        return decryptor.TransformFinalBlock(data, 0, length);
      }
    }
    catch (System.Exception exception)
    {
      throw new RemoteException(BankComm.RemoteErr.DEC_ERROR, exception);
    }
  }
}
