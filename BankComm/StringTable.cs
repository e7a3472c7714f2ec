internal static class StringTable
{
  /// <summary>
  /// The program's strings are hidden behind numbers and are not decoded here: the number comes
  /// back marked with "#".
  /// </summary>
  internal static string Get(int number)
  {
    return "#" + number;
  }
}
