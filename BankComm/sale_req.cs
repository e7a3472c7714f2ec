/*
 * Encodes a sale request into a 52-byte buffer. Amount is BCD at 0 and flag_first_req at 6. z_no
 * and receipt_no are BCD at 7 and 13, and flag_invoice sits at 19. invoice_no is text at 20-31,
 * eku_no is BCD at 32, and datetime is formatted text from 38. Bytes never written stay zero.
 */
namespace BankComm
{
public class sale_req
{
    public decimal amount;
    public byte flag_first_req;
    public byte flag_invoice;
    public uint z_no;
    public uint receipt_no;
    public string invoice_no;
    public string eku_no;
    public System.DateTime datetime;

    public sale_req()
    {
      eku_no = string.Empty;
      invoice_no = string.Empty;
    }

    private void WriteBcd(string digits, byte[] buffer, int offset)
    {
      for (var i = 0; i < digits.Length; i += 2)
      {
        buffer[offset + (i / 2)] = (byte)((byte.Parse(digits.Substring(i, 1)) * 16) + byte.Parse(digits.Substring(i + 1, 1)));
      }
    }

    public byte[] ToBinary()
    {
      var buffer = new byte[52];
      // Rounding to two places, written with both decimals, then removing the separator yields
      // cents; 12 gives 12.00 and 12.5 gives 12.50, twelve digits ending in 1200 and 1250.
      var amountDigits = decimal.Round(amount, 2).ToString("F2", System.Globalization.CultureInfo.InvariantCulture).Replace(StringTable.Get(184176383), string.Empty).PadLeft(12, '0');
      WriteBcd(amountDigits, buffer, 0);
      buffer[6] = flag_first_req;
      WriteBcd(z_no.ToString().PadLeft(12, '0'), buffer, 7);
      WriteBcd(receipt_no.ToString().PadLeft(12, '0'), buffer, 13);
      buffer[19] = flag_invoice;
      // Unlike the BCD fields, invoice_no goes out as code page 1254 characters, one byte each,
      // padded with '0' to twelve.
      System.Text.Encoding.GetEncoding(ipc.CodePage).GetBytes(invoice_no.PadLeft(12, '0')).CopyTo(buffer, 20);
      WriteBcd(eku_no.PadLeft(12, '0'), buffer, 32);
      System.Text.Encoding.GetEncoding(ipc.CodePage).GetBytes(datetime.ToString(StringTable.Get(184176375))).CopyTo(buffer, 38);
      return buffer;
    }
}
}
