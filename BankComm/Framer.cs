using System.Linq;

internal static class Framer
{
  /// <summary>
  /// Joins the parts in order into one array.
  /// </summary>
  internal static byte[] Join(byte[][] parts)
  {
    var joined = new byte[parts.Sum(part => part.Length)];
    var offset = 0;
    foreach (var part in parts)
    {
      part.CopyTo(joined, offset);
      offset += part.Length;
    }

    return joined;
  }
}
