/// <summary>
/// Big-endian integers in byte buffers, as the frame header and the GET_MSG_SIZE wait carry them.
/// </summary>
internal static class BigEndian
{
  internal static void WriteUInt16(byte[] buffer, int offset, int value)
  {
    buffer[offset] = (byte)(value >> 8);
    buffer[offset + 1] = (byte)value;
  }

  internal static int ReadUInt16(byte[] buffer, int offset)
  {
    return buffer[offset] * 256 + buffer[offset + 1];
  }

  internal static void WriteInt32(byte[] buffer, int offset, int value)
  {
    buffer[offset] = (byte)(value >> 24);
    buffer[offset + 1] = (byte)(value >> 16);
    buffer[offset + 2] = (byte)(value >> 8);
    buffer[offset + 3] = (byte)value;
  }
}
