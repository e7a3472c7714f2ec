/*
 * Encodes a receipt request into 19 bytes: three 12-digit zero-padded numbers as packed BCD at 0,
 * 6 and 12, then receipt_type at 18.
 */
namespace BankComm
{
public class print_rcpt_req
{
    public byte receipt_type;
    public uint z_no;
    public uint receipt_no;
    public string eku_no;

    public print_rcpt_req()
    {
      eku_no = string.Empty;
    }

    private void WriteBcd(string digits, byte[] buffer, int offset)
    {
      // Two digits per byte, high nibble first, so 000000000123 becomes 00 00 00 00 01 23; a
      // non-digit throws.
      for (var i = 0; i < digits.Length; i += 2)
      {
        buffer[offset + (i / 2)] = (byte)((byte.Parse(digits.Substring(i, 1)) * 16) + byte.Parse(digits.Substring(i + 1, 1)));
      }
    }

    public byte[] ToBinary()
    {
      var buffer = new byte[19];
      WriteBcd(z_no.ToString().PadLeft(12, '0'), buffer, 0);
      WriteBcd(receipt_no.ToString().PadLeft(12, '0'), buffer, 6);
      WriteBcd(eku_no.PadLeft(12, '0'), buffer, 12);
      buffer[18] = receipt_type;
      return buffer;
    }
}
}
