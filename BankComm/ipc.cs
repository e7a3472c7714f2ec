/*
 * Builds and checks command packets. pack_cmd lays out a length, four fixed bytes, the command
 * twice, two parameters, optional data and a trailing CRC. check_res verifies a received packet's
 * length and CRC against that layout. Both compute crc32 over the same span, so changing one span
 * means changing the other.
 */
namespace BankComm
{
public class ipc
{
    public const byte CMD_SALE = 5;
    public const byte CMD_PRINT_RECEIPT = 191;
    public const byte CMD_ENCOFF = 128;
    public const byte CMD_ENCON = 127;
    public const byte CMD_DIE = 124;
    public const byte CMD_SHOW = 125;
    public const byte CMD_HIDE = 126;
    public const byte CMD_DATE = 131;
    public const byte CMD_KEYEX = 129;
    public const byte CMD_PARAM = 122;
    public const byte CMD_ACQSEL = 130;
    public const byte CMD_GENERAL_MENU = 218;
    public const byte CMD_EOD_BATCH_CLOSE = 9;
    public const byte CMD_ECHO = 236;
    public const byte CMD_HALLO = 133;
    public const int CodePage = 1254;

    public static byte[] crc32(byte[] data, int start, int len)
    {
      var result = new byte[4];
      // Reflected CRC-32 with polynomial 0xEDB88320, started at all ones, fed low bit first and
      // inverted at the end; the result is stored high byte first, and len -1 runs to the end of
      // data.
      var crc = 0xFFFFFFFFu;
      if (len == -1)
      {
        len = data.Length - start;
      }

      uint lowBit;
      // len bytes from start: with start 2 and len size-6, bytes 2 to size-5, up to the CRC.
      for (var i = start; i < start + len; i++)
      {
        for (var bit = 0; bit < 8; bit++)
        {
          lowBit = crc & 1u;
          crc >>= 1;
          if ((lowBit ^ ((data[i] >> bit) & 1)) != 0)
          {
            crc ^= 0xEDB88320u;
          }
        }
      }

      crc = ~crc;
      result[0] = (byte)(crc >> 24);
      result[1] = (byte)(crc >> 16);
      result[2] = (byte)(crc >> 8);
      result[3] = (byte)crc;
      return result;
    }

    public static byte[] pack_cmd(byte cmd, byte p1, byte p2, byte[] data)
    {
      // Twelve header bytes and a four-byte CRC surround the data, and the length excludes the
      // first six bytes; with no data the packet is 16 bytes and the length is 10.
      var packet = new byte[16 + (data != null ? data.Length : 0)];
      var length = packet.Length - 6;
      // Length is big-endian, as check_res reads it: byte 0 is the high byte.
      packet[0] = (byte)(length >> 8);
      packet[1] = (byte)(length & 255);
      packet[2] = 0;
      packet[3] = 0;
      packet[4] = 65;
      packet[5] = 66;
      packet[6] = 76;
      packet[7] = 77;
      packet[8] = cmd;
      packet[9] = cmd;
      packet[10] = p1;
      packet[11] = p2;
      if (data != null)
      {
        data.CopyTo(packet, 12);
      }

      // CRC input matches check_res: Length-6 bytes from 2.
      crc32(packet, 2, packet.Length - 6).CopyTo(packet, packet.Length - 4);
      return packet;
    }

    public static void check_res(byte[] data, byte cmd)
    {
      // Only length and CRC are checked; a mismatch in either throws a plain Exception.
      var length = data[1] + data[0] * 256;
      if (length != data.Length - 6)
      {
        throw new System.Exception(StringTable.Get(184175759));
      }

      var crc = crc32(data, 2, data.Length - 6);
      var offset = data.Length - 4;
      if (crc[0] != data[offset] || crc[1] != data[offset + 1] || crc[2] != data[offset + 2] || crc[3] != data[offset + 3])
      {
        throw new System.Exception(StringTable.Get(184175796));
      }
    }
}
}
