internal static class CryptoHelper
{
  /// <summary>
  /// Both instances are shared statics, so concurrent use from several threads shares one cipher
  /// and one MAC.
  /// </summary>
  private static System.Security.Cryptography.RijndaelManaged cipher = new System.Security.Cryptography.RijndaelManaged();
  private static System.Security.Cryptography.HMACSHA256 mac = new System.Security.Cryptography.HMACSHA256();
}
