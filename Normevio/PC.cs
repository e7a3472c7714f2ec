using System;
using System.Linq;
using System.Collections.Generic;

namespace Normevio
{
    /// <summary>
    /// Commands actions
    /// </summary>
	public enum CmdAction
	{
        /// <summary>
        /// Used in the first command phase. It says what kind of responce is expected
        /// </summary>
		GiveMe = 0x3c,
        /// <summary>
        /// Used in the second command phase. Asks the FP to execute the command and answer
        /// </summary>
        Execute = 0x3d,
        /// <summary>
        /// Used in the first command phase. Must contain available data
        /// </summary>
        TakeThis = 0x3e
	}
    /// <summary>
    /// Datatypes
    /// </summary>
    public enum CmdDataType
    {
        Print = 0x70
    } 

    /// <summary>
    /// New command packet
    /// </summary>
    public class CmdNew
    {
        public const Byte cmdnew_start_byte = 0x01; // starting byte

        /// <summary>
        /// Command action
        /// </summary>
        public CmdAction Action { get; private set; }

        /// <summary>
        /// Command data type
        /// </summary>
        public CmdDataType DataType { get; private set; }

        /// <summary>
        /// Command identifier
        /// </summary>
        public Byte CmdId { get; private set; }

        /// <summary>
        /// Data buffer
        /// </summary>
        public Byte[] Data { get; private set; }

        /// <summary>
        /// Constructor with parameters
        /// </summary>
        /// <param name="cmdId">Command identifier</param>
        /// <param name="action">Command action</param>
        /// <param name="datatype">Command data type</param>
        /// <param name="data">Data buffer</param>
        public CmdNew(Byte cmdId, CmdAction action, CmdDataType datatype, byte[] data)
        {
            Action = action;
            DataType = datatype;
            Data = data;
            CmdId = cmdId;
        }

        /// <summary>
        /// Returns the command as Byte array
        /// </summary>
        /// <returns>Command as Byte array</returns>
        public Byte[] ToArray()
        {
            List<byte> buffer = new List<byte>();
            int length = Data.Length;
            // BitConverter follows machine byte order, so on the usual little-endian hosts the
            // length goes out low byte first. A length of 300 gives 2C 01 00 00.
            byte[] lenByte = BitConverter.GetBytes((Int32)length); // lenByte is LSB to MSB (LSB .. .MSB)
            buffer.Add(cmdnew_start_byte);
            buffer.Add(CmdId);
            buffer.Add(Convert.ToByte(Action));
            buffer.Add(Convert.ToByte(DataType));
            buffer.AddRange(lenByte);
            // An empty data buffer adds nothing, and the packet is then 8 header bytes plus the
            // hash.
            if (length > 0)
            {
                buffer.AddRange(Data);
            }
            // The checksum covers the 8-byte header and the data but not itself, so it must be
            // computed before it is appended.
            byte[] bufferSHA256hash = Sha256generator.SHA256.MessageSHA256(buffer.ToArray());
            buffer.AddRange(bufferSHA256hash);
            return buffer.ToArray();
        }
       
        /// <summary>
        /// After receiving the command response the data from it can be taken
        /// </summary>
        /// <param name="response">The FP response</param>
        /// <returns>Data from the response</returns>
        public Byte[] AnalyseResponseAndGetData(Byte[] response)
        {
            // verify must run first, because it confirms the length field and size before the
            // field comparisons and the copy rely on them.
            verify(response);
            verifyResponse(response);
            // 40 bytes of framing come off: an 8-byte header (marker, id, action, type, 4-byte
            // length) and a 32-byte hash. A 45-byte reply yields 5 data bytes.
            Byte[] data = new byte[response.Length - 40];
            if (data.Length > 0)
            {
                Array.Copy(response, 8, data, 0, data.Length);
            }
            return data;
        }

        /// <summary>
        /// Checks framing and integrity only: start marker, declared length and SHA-256 over header
        /// plus data. A reply shorter than 4 bytes fails on the marker or index reads before the
        /// length check.
        /// </summary>
        private void verify(byte[] bytes)
        {
            if (bytes[0] != cmdnew_start_byte)
            {
                throw new Exception("Invalid starting byte expected:" + cmdnew_start_byte.ToString("X2") +
                                     " ,found " + bytes[0].ToString("X2"));
            }
            byte action;
            try
            {
                action = bytes[2];
            }
            catch
            {
                throw new Exception("Unknown command action!");
            }
            byte datatype;
            try
            {
                datatype = bytes[3];
            }
            catch
            {
                throw new Exception("Unknown command type!");
            }
            // 40 bytes is the smallest valid packet, meaning an empty payload. It also keeps the
            // length read and hash copy below in range.
            if (bytes.Length < 40)
            {
                throw new Exception("Invalid length!");
            }
            Byte[] lengthBytes = new byte[4];
            Array.Copy(bytes, 4, lengthBytes, 0, 4);
            int length = BitConverter.ToInt32(lengthBytes, 0);
            // The declared length must match the bytes actually present. For example, a 52-byte
            // reply must declare 12.
            if (length != bytes.Length - 40)
            {
                throw new Exception("Invalid length!");
            }
            Byte[] hash = new byte[32];
            // The hash sits straight after the data, at offset 8 + length.
            Array.Copy(bytes, 8 + length, hash, 0, 32);
            Byte[] restBuffer = new byte[8 + length];
            Array.Copy(bytes, restBuffer, 8 + length);
            Byte[] buffer2generateHash = Sha256generator.SHA256.MessageSHA256(restBuffer);
            if (!hash.SequenceEqual(buffer2generateHash))
            {
                throw new Exception("Invalid hash!");
            }
        }

        /// <summary>
        /// The reply must echo the id, action and data type of this command, so a reply to another
        /// command is rejected even if its checksum is correct.
        /// </summary>
        private void verifyResponse(byte[] bytes)
        {
            if (bytes[1] != CmdId)
            {
                throw new Exception("Invalid response, the received CmdId is different than expected!"); 
            }
            if (bytes[2] != Convert.ToByte(Action))
            {
                throw new Exception("Invalid response, the received CmdAction is different than expected!");
            }
            if (bytes[3] != Convert.ToByte(DataType))
            {
                throw new Exception("Invalid response, the received CmdDataType is different than expected!");
            }
        }
    }

    /// <summary>
    /// POS mode
    /// </summary>
    public enum POSMode
    {
        startNewMode = 0x05,        // Start in new mode
        startServiceInterv = 0x01,  // Start service interval
        endServiceInterv = 0x00,    // End service interval
        Event = 0x06                // info message
    }

    /// <summary>
    /// Fiscal paymnet type
    /// </summary>
    public enum FPPaymentType
    {
        Cash,
        Card,
        Cheque,
        Coupon,
        ForeignCurrency
    }

    /// <summary>
    /// Fiscal change type
    /// </summary>
    public enum FPChangeType
    {
        Cash,
        SameAsPayment,
        ForeignCurrency
    }
    /// <summary>
    /// Text alignment
    /// </summary>
    public enum FPTextAlign
    {
        Center,
        Right,
        Left
    }
    
}
