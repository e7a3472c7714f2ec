/*
 * Parses a receipt reply: two ASCII digits at 12 give response_code. Past 18 bytes, a positive
 * big-endian length at 14 and tag bytes 223, 1 at 16 select that many code page 1254 bytes from
 * 18. Otherwise the receipt stays empty, and a length overrunning the message throws.
 */
namespace BankComm
{
public class print_rcpt_ans
{
    public byte response_code;

    public string print_receipt;

    public print_rcpt_ans()
    {
      print_receipt = string.Empty;
    }

    public void Parse(byte[] msg)
    {
      if (msg.Length < 14)
      {
        throw new System.Exception(StringTable.Get(184175708));
      }

      response_code = byte.Parse(System.Text.Encoding.Default.GetString(msg, 12, 2));
      if (msg.Length > 18)
      {
        var length = msg[15] + msg[14] * 256;
        if (length > 0 && msg[16] == 223 && msg[17] == 1)
        {
          if (length > msg.Length - 18)
          {
            throw new System.Exception(StringTable.Get(184175708));
          }

          print_receipt = System.Text.Encoding.GetEncoding(ipc.CodePage).GetString(msg, 18, length);
        }
      }
    }
}
}
