internal static class Framer
{
  /// <summary>
  /// Private and static; shared by every caller of the class.
  /// </summary>
  private static System.Func<byte[], int> lengthOf;

  /// <summary>
  /// Joins the parts in order into one array.
  /// </summary>
  internal static byte[] at(byte[][] parts)
  {
    if (lengthOf == null)
    {
      lengthOf = part => part.Length;
    }

    var joined = new byte[System.Linq.Enumerable.Sum(parts, lengthOf)];
    var offset = 0;
    foreach (var part in parts)
    {
      part.CopyTo(joined, offset);
      offset += lengthOf(part);
    }

    return joined;
  }
}
