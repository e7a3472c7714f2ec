namespace Sha256generator
{
    /// <summary>
    /// SHA-256 of a message, as the command packets carry it.
    /// </summary>
    public static class SHA256
    {
        public static byte[] MessageSHA256(byte[] message)
        {
            using (var sha = System.Security.Cryptography.SHA256.Create())
            {
                return sha.ComputeHash(message);
            }
        }
    }
}
