/*
 * Parses a sale reply of at least 25 bytes. Bytes 12-13 are ASCII digits for response_code, byte
 * 14 is is_receipt, bytes 15-18 give batch_no and bytes 19-24 give txn_no. Receipt text runs from
 * 25 up to the last four bytes.
 */
namespace BankComm
{
public class sale_ans
{
    public byte response_code;

    public byte is_receipt;

    public uint batch_no;

    public string txn_no;

    public string receipt_data;

    public sale_ans()
    {
    }

    private string FormatBytes(byte[] data, int offset, int count)
    {
      var text = string.Empty;
      for (var i = 0; i < count; i++)
      {
        // Each byte is formatted with one StringTable pattern and concatenated; batch_no then
        // parses that text as a uint.
        text += string.Format(StringTable.Get(184175914), data[offset + i]);
      }

      return text;
    }

    public void Parse(byte[] msg)
    {
      if (msg.Length < 25)
      {
        throw new System.Exception(StringTable.Get(184175909));
      }

      response_code = byte.Parse(System.Text.Encoding.Default.GetString(msg, 12, 2));
      is_receipt = msg[14];
      batch_no = uint.Parse(FormatBytes(msg, 15, 4));
      txn_no = FormatBytes(msg, 19, 6);
      if (msg.Length > 29)
      {
        receipt_data = System.Text.Encoding.GetEncoding(ipc.CodePage).GetString(msg, 25, msg.Length - 29);
      }
      else
      {
        receipt_data = string.Empty;
      }
    }
}
}
