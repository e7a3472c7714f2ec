/*
 * Talks to a bank device over Port by exchanging short frames. Each command is framed, written,
 * and then waits for a two-byte acknowledgement. A reply is fetched by requesting it and then
 * reading a length-prefixed frame. Frame and Unframe share one header layout and route three
 * message classes through CryptoHelper, which the Keys setter initialises. Every read goes through
 * ReadExact, so each step is bounded by a timeout.
 */
using System.Linq;

namespace BankComm
{
public partial class Bank_Service
{
    public readonly byte CMD_ENCON = 127;
    private KeyExpiredDlgt keyExpired;
    private readonly int answerTimeout;
    private Serv.TCP_Serial port;
    private string queueTo = StringTable.Get(184175839);
    private string queueFrom = StringTable.Get(184175822);
    private readonly int ackTimeout = 70000;

    public Serv.TCP_Serial Port
    {
      get
      {
        return port;
      }

      set
      {
        port = value;
      }
    }

    public byte[][] Keys
    {
        set
      {
        // Indexes 0 to 2 are read, so fewer than three arrays throws; Frame and Unframe encrypt
        // and decrypt through this same CryptoHelper.
        CryptoHelper.Init(value[0], value[1], value[2]);
      }
    }

    public event KeyExpiredDlgt KeyExpired
    {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      add
      {
        keyExpired = (KeyExpiredDlgt)System.Delegate.Combine(keyExpired, value);
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      remove
      {
        keyExpired = (KeyExpiredDlgt)System.Delegate.Remove(keyExpired, value);
      }
    }

    public void Init(string q_to, string q_from)
    {
      // If either argument is null, both queue names keep their current values, so one cannot be
      // changed alone.
      if (q_to != null && q_from != null)
      {
        queueTo = q_to;
        queueFrom = q_from;
      }
    }

    private static readonly byte FrameStart = 23;
    private static readonly byte Nak = 21;
    private static readonly byte Ack = 6;
    /// <summary>
    /// Classes 1, 33 and 50 carry encrypted payloads; all others travel as plain bytes.
    /// </summary>
    private static bool IsEncrypted(byte msgClass)
    {
      switch (msgClass)
      {
        case 1:
        case 33:

          return true;
      }

      return msgClass == 50;
    }

    private static byte[] Frame(byte[] payload, MsgClass msgClass)
    {
      if (IsEncrypted((byte)msgClass))
      {
        payload = CryptoHelper.Encrypt(payload);
      }

      var header = new byte[4];
      header[0] = FrameStart;
      // Length counts the class byte plus the payload after encryption; an empty payload frames as
      // 23, 0, 1, class.
      BigEndian.WriteUInt16(header, 1, 1 + payload.Length);
      header[3] = (byte)msgClass;
      return Framer.Join(new [] { header, payload });
    }

    private static byte[] Unframe(System.Collections.Generic.IEnumerable<byte> frame)
    {
      // Expects the whole frame with its 4-byte header; byte 3 is the class and the payload starts
      // at byte 4.
      if (IsEncrypted(frame.ElementAt(3)))
      {
        return CryptoHelper.Decrypt(frame.Skip(4).ToArray());
      }

      return frame.Skip(4).ToArray();
    }

    public void SendRequest(byte[] msg)
    {
      msg = Frame(msg, MsgClass.MSG_CLASS_SEND_REQUEST);
      Port.Write(msg, 0, msg.Length);
      WaitAck();
    }

    public byte[] GetAnswer()
    {
      return GetAnswer(answerTimeout);
    }

    public byte[] GetAnswer(int to)
    {
      // The wait time goes out as a 4-byte big-endian payload; the first ack answers the request
      // within ackTimeout, and the second may take up to the caller's timeout before the answer
      // frame is read.
      var request = new byte[4];
      BigEndian.WriteInt32(request, 0, to);
      request = Frame(request, MsgClass.MSG_CLASS_GET_MSG_SIZE);
      Port.Write(request, 0, request.Length);
      WaitAck();
      WaitAck(to);
      var header = ReadExact(Port, 3, ackTimeout);
      var length = BigEndian.ReadUInt16(header, 1);
      // Length includes the class byte, so zero is rejected; header plus body rebuild the frame
      // Unframe expects, e.g. length 5 leaves a 4-byte payload.
      if (length < 1)
      {
        throw new RemoteException(RemoteErr.BAD_RESPONSE, StringTable.Get(184175850));
      }

      var body = ReadExact(Port, length, ackTimeout);
      return Unframe(header.Concat(body));
    }

    public void Clear_q_in()
    {
      var frame = Frame(new byte[0], MsgClass.MSG_CLASS_CLEAR_IN);
      Port.Write(frame, 0, frame.Length);
      WaitAck();
    }

    public void LCD_ON()
    {
      var frame = Frame(new byte[0], MsgClass.MSG_CLASS_LCD_ON);
      Port.Write(frame, 0, frame.Length);
      WaitAck();
    }

    public void LCD_OFF()
    {
      var frame = Frame(new byte[0], MsgClass.MSG_CLASS_LCD_OFF);
      Port.Write(frame, 0, frame.Length);
      WaitAck();
    }

    public void LCD_CLEAR()
    {
      var frame = Frame(new byte[0], MsgClass.MSG_CLASS_LCD_CLEAR);
      Port.Write(frame, 0, frame.Length);
      WaitAck();
    }

    public void LCD_WRITE(string s)
    {
      var frame = Frame(System.Text.Encoding.ASCII.GetBytes(s), MsgClass.MSG_CLASS_LCD_WRITE);
      Port.Write(frame, 0, frame.Length);
      WaitAck();
    }

    private void WaitAck()
    {
      WaitAck(ackTimeout);
    }

    private void WaitAck(int timeout)
    {
      // Ack passes whatever the second byte is; Nak with a defined RemoteErr throws that code,
      // while undefined codes and any other first byte throw BAD_RESPONSE.
      var reply = ReadExact(Port, 2, timeout);
      if (reply[0] == Nak)
      {
        if (System.Enum.IsDefined(typeof(RemoteErr), reply[1]))
        {
          var error = (RemoteErr)reply[1];
          if (error == RemoteErr.KEY_EXPIRED)
          {
            // Handlers run before the throw, so the caller still sees the failure.
            if (keyExpired != null)
            {
              keyExpired();
            }

            throw new RemoteException(RemoteErr.KEY_EXPIRED, StringTable.Get(184175859));
          }

          throw new RemoteException(error, StringTable.Get(184175859));
        }

        throw new RemoteException(RemoteErr.BAD_RESPONSE, StringTable.Get(184175850));
      }
      else if (reply[0] != Ack)
      {
        throw new RemoteException(RemoteErr.BAD_RESPONSE, StringTable.Get(184175850));
      }
    }

    private byte[] ReadExact(Serv.TCP_Serial source, int count, long timeout)
    {
      // Zero gives a 1,728,000,000 ms limit, which is 20 days; otherwise 700 ms of grace is added.
      var limit = timeout == 0L ? 1728000000L : timeout + 700L;
      var started = System.DateTime.Now;
      var buffer = new byte[count];
      var read = 0;
      while (read != count)
      {
        // Read may return fewer bytes than asked, so filling resumes at the current offset;
        // elapsed time is checked only after each Read returns.
        read += source.Read(buffer, read, count - read);
        if ((System.DateTime.Now - started).TotalMilliseconds > limit)
        {
          throw new System.TimeoutException(StringTable.Get(184175841));
        }
      }

      return buffer;
    }

    public delegate void KeyExpiredDlgt();
}
}
