internal static class Framer
{
  /// <summary>
  /// Private and static; shared by every caller of the class.
  /// </summary>
  private static System.Func<byte[], int> lengthOf;
}
