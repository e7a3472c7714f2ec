// Stand-in for the bank terminal's application (a device): serves ../../../shared/bank-protocol.md on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace BankTerminal
{
    /// <summary>
    /// Usage: BankTerminal.exe PORT KEY IV MACKEY [--key-expired] [--force WORD]; keys in hex.
    /// Serves one link at a time and prints each frame it handles.
    /// </summary>
    class Program
    {
        const byte FrameStart = 23, Ack = 6, Nak = 21, AnswerClass = 33;
        const byte UNKNOWN_CMD = 1, MSGQ_READ_TO = 4, DEC_ERROR = 6, WRONG_ENC_HASH = 7, KEY_EXPIRED = 8;
        const byte Sale = 5, PrintReceipt = 191, EndOfDay = 9, Show = 125, Die = 124, EndOfReceipts = 0x84;
        static readonly byte[] OkCommands = { 133, 129, 130, 122, 218, 128, 127 };
        static readonly Encoding Text = Encoding.GetEncoding(1254);

        readonly RijndaelManaged aes = new RijndaelManaged();
        readonly HMACSHA256 mac;
        readonly bool keyExpired;
        string force;
        readonly Queue<byte[]> answers = new Queue<byte[]>();
        readonly Dictionary<ulong, string> slips = new Dictionary<ulong, string>();
        readonly List<string> batchSales = new List<string>();
        string lastSlip;
        uint batchNo = 1;
        ulong txnNo;
        bool lcdOn = true;
        bool dying;

        Program(string[] args)
        {
            aes.Key = Hex(args[1]);
            aes.IV = Hex(args[2]);
            mac = new HMACSHA256(Hex(args[3]));
            keyExpired = args.Contains("--key-expired");
            var f = Array.IndexOf(args, "--force");
            if (f > 0 && f + 1 < args.Length)
            {
                force = "force " + args[f + 1];
            }
        }

        static int Main(string[] args)
        {
            if (args.Length < 4)
            {
                Console.WriteLine("usage: BankTerminal.exe PORT KEY IV MACKEY [--key-expired] [--force WORD]");
                return 1;
            }
            var terminal = new Program(args);
            var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("bank terminal listening on 127.0.0.1:" + args[0]);
            while (true)
            {
                using (var client = listener.AcceptTcpClient())
                {
                    Console.WriteLine("link open");
                    if (!terminal.Serve(client.GetStream()))
                    {
                        Console.WriteLine("die: exiting");
                        return 0;
                    }
                    Console.WriteLine("link closed");
                }
            }
        }

        static byte[] Hex(string hex)
        {
            return Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
        }

        static string ToHex(byte[] bytes)
        {
            return BitConverter.ToString(bytes).Replace("-", " ");
        }

        static bool ReadFully(NetworkStream stream, byte[] buffer)
        {
            for (var read = 0; read < buffer.Length;)
            {
                var n = stream.Read(buffer, read, buffer.Length - read);
                if (n == 0)
                {
                    return false;
                }
                read += n;
            }
            return true;
        }

        /// <summary>
        /// Handles frames until the link closes (true) or a die request came (false).
        /// </summary>
        bool Serve(NetworkStream stream)
        {
            var header = new byte[3];
            while (ReadFully(stream, header))
            {
                var body = new byte[header[1] * 256 + header[2]];
                if (header[0] != FrameStart || body.Length == 0 || !ReadFully(stream, body))
                {
                    Console.WriteLine("bad frame start: " + ToHex(header));
                    return true;
                }
                var payload = body.Skip(1).ToArray();
                Console.WriteLine("frame class " + body[0] + ": " + ToHex(payload));
                switch (body[0])
                {
                    case 1:
                        var reply = Request(payload);
                        stream.Write(reply, 0, 2);
                        if (dying)
                        {
                            return false;
                        }
                        break;
                    case 2:
                        stream.Write(new[] { Ack, (byte)0 }, 0, 2);
                        var answer = NextAnswer((payload[0] << 24) | (payload[1] << 16) | (payload[2] << 8) | payload[3]);
                        stream.Write(answer, 0, answer.Length);
                        break;
                    case 3:
                        Console.WriteLine("clear: " + answers.Count + " queued answer(s) dropped");
                        answers.Clear();
                        stream.Write(new[] { Ack, (byte)0 }, 0, 2);
                        break;
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                        Lcd(body[0], payload);
                        stream.Write(new[] { Ack, (byte)0 }, 0, 2);
                        break;
                    default:
                        stream.Write(new[] { Nak, UNKNOWN_CMD }, 0, 2);
                        break;
                }
            }
            return true;
        }

        void Lcd(byte msgClass, byte[] payload)
        {
            if (msgClass == 4 || msgClass == 5)
            {
                lcdOn = msgClass == 4;
            }
            var text = msgClass == 7 ? Encoding.ASCII.GetString(payload) : "";
            Console.WriteLine("LCD " + (lcdOn ? "on" : "off") + (msgClass == 6 ? ", cleared" : "") + (msgClass == 7 ? ": " + text : ""));
        }

        /// <summary>
        /// Ack or Nak with its code.
        /// </summary>
        byte[] Request(byte[] payload)
        {
            if (keyExpired)
            {
                Console.WriteLine("keys expired: Nak");
                return new[] { Nak, KEY_EXPIRED };
            }
            var length = payload.Length - 32;
            if (length < 0 || !mac.ComputeHash(payload, 0, length).SequenceEqual(payload.Skip(length)))
            {
                Console.WriteLine("wrong hash: Nak");
                return new[] { Nak, WRONG_ENC_HASH };
            }
            byte[] packet;
            try
            {
                using (var decryptor = aes.CreateDecryptor())
                {
                    packet = decryptor.TransformFinalBlock(payload, 0, length);
                }
            }
            catch (CryptographicException)
            {
                Console.WriteLine("does not decrypt: Nak");
                return new[] { Nak, DEC_ERROR };
            }
            var cmd = packet.Length > 8 ? packet[8] : (byte)0;
            var data = packet.Skip(12).Take(packet.Length - 16).ToArray();
            Console.WriteLine("request: " + ToHex(packet));
            Console.WriteLine("command " + cmd + ", data " + ToHex(data));
            if (cmd == Sale || cmd == 133)
            {
                if (force != null)
                {
                    Queue(force);
                    force = null;
                }
                else if (cmd == Sale)
                {
                    Queue(SaleAnswer(data));
                }
                else
                {
                    Queue("ok");
                }
            }
            else if (cmd == PrintReceipt)
            {
                Queue(ReceiptAnswer(PrintReceipt, Bcd(data, 6, 6)));
            }
            else if (cmd == EndOfDay)
            {
                Queue("ok");
                var slip = "END OF DAY\nBATCH " + batchNo + "\n" + string.Concat(batchSales) + "SALES " + batchSales.Count + "\n";
                Queue(ReceiptPacket(PrintReceipt, "00", slip));
                Queue(Packet(EndOfReceipts, new byte[0]));
                batchSales.Clear();
                batchNo++;
            }
            else if (cmd == Show)
            {
                // The bank application's window: the cashier reprints the last sale's slip and closes it.
                Queue("ok");
                if (lastSlip != null)
                {
                    Queue(ReceiptPacket(PrintReceipt, "00", lastSlip));
                }
                Queue(Packet(EndOfReceipts, new byte[0]));
            }
            else if (cmd == Die)
            {
                dying = true;
            }
            else if (OkCommands.Contains(cmd))
            {
                Queue("ok");
            }
            else
            {
                Console.WriteLine("unknown command: Nak");
                return new[] { Nak, UNKNOWN_CMD };
            }
            return new[] { Ack, (byte)0 };
        }

        /// <summary>
        /// Reads the amount (cents) and receipt number, approves with the batch and the next
        /// transaction number, and keeps the slip for the receipt.
        /// </summary>
        byte[] SaleAnswer(byte[] data)
        {
            var cents = Bcd(data, 0, 6);
            var receiptNo = Bcd(data, 13, 6);
            txnNo++;
            var slip = "CARD SALE\nRECEIPT " + receiptNo + "\nAMOUNT " + (cents / 100) + "." + (cents % 100).ToString("00") +
                "\nBATCH " + batchNo + " TXN " + txnNo + "\nAPPROVED\n";
            slips[receiptNo] = lastSlip = slip;
            batchSales.Add("RECEIPT " + receiptNo + " TXN " + txnNo + " " + (cents / 100) + "." + (cents % 100).ToString("00") + "\n");
            Console.WriteLine("sale approved: receipt " + receiptNo + ", " + cents + " cents, txn " + txnNo);
            var fields = new List<byte>(Encoding.ASCII.GetBytes("00")) { 1 };
            fields.AddRange(ToBcd(batchNo, 4));
            fields.AddRange(ToBcd(txnNo, 6));
            fields.AddRange(Text.GetBytes(slip));
            return Packet(Sale, fields.ToArray());
        }

        byte[] ReceiptAnswer(byte cmd, ulong receiptNo)
        {
            string slip;
            if (slips.TryGetValue(receiptNo, out slip))
            {
                Console.WriteLine("slip of receipt " + receiptNo);
                return ReceiptPacket(cmd, "00", slip);
            }
            Console.WriteLine("no slip for receipt " + receiptNo);
            return Packet(cmd, Encoding.ASCII.GetBytes("05"));
        }

        static byte[] ReceiptPacket(byte cmd, string code, string slip)
        {
            var text = Text.GetBytes(slip);
            var fields = new List<byte>(Encoding.ASCII.GetBytes(code)) { (byte)(text.Length >> 8), (byte)text.Length, 223, 1 };
            fields.AddRange(text);
            return Packet(cmd, fields.ToArray());
        }

        /// <summary>
        /// An answer packet: big-endian length, marker, the command twice, data and the CRC.
        /// </summary>
        static byte[] Packet(byte cmd, byte[] data)
        {
            var packet = new byte[16 + data.Length];
            var length = packet.Length - 6;
            packet[0] = (byte)(length >> 8);
            packet[1] = (byte)length;
            Encoding.ASCII.GetBytes("ABLM").CopyTo(packet, 4);
            packet[8] = packet[9] = cmd;
            data.CopyTo(packet, 12);
            BankComm.ipc.crc32(packet, 2, packet.Length - 6).CopyTo(packet, packet.Length - 4);
            return packet;
        }

        static ulong Bcd(byte[] data, int offset, int count)
        {
            ulong value = 0;
            for (var i = offset; i < offset + count && i < data.Length; i++)
            {
                value = value * 100 + (ulong)(data[i] >> 4) * 10 + (ulong)(data[i] & 15);
            }
            return value;
        }

        static byte[] ToBcd(ulong value, int count)
        {
            var bytes = new byte[count];
            for (var i = count - 1; i >= 0; i--, value /= 100)
            {
                bytes[i] = (byte)((value % 100 / 10) << 4 | value % 10);
            }
            return bytes;
        }

        void Queue(string word)
        {
            Console.WriteLine("queued answer: " + word);
            answers.Enqueue(Encoding.ASCII.GetBytes(word));
        }

        void Queue(byte[] answer)
        {
            Console.WriteLine("queued answer: " + ToHex(answer));
            answers.Enqueue(answer);
        }

        /// <summary>
        /// Ack and the answer frame, or Nak MSGQ_READ_TO after the wait when none is queued; the
        /// terminal queues every answer while it handles the request, so none comes later.
        /// </summary>
        byte[] NextAnswer(int wait)
        {
            if (answers.Count == 0)
            {
                Thread.Sleep(Math.Max(wait, 0));
                Console.WriteLine("no answer queued: Nak");
                return new[] { Nak, MSGQ_READ_TO };
            }
            byte[] encrypted;
            using (var encryptor = aes.CreateEncryptor())
            {
                var answer = answers.Dequeue();
                encrypted = encryptor.TransformFinalBlock(answer, 0, answer.Length);
            }
            var payload = encrypted.Concat(mac.ComputeHash(encrypted)).ToArray();
            var frame = new byte[] { Ack, 0, FrameStart, (byte)((payload.Length + 1) >> 8), (byte)(payload.Length + 1), AnswerClass };
            Console.WriteLine("answer frame sent");
            return frame.Concat(payload).ToArray();
        }
    }
}
