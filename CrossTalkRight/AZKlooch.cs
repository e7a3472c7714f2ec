/*
 * Holds the licensed edition for the process and sets it from a key. SetLicense drops back to Eval
 * and has Decrypt turn the key into a checked list of strings. It raises the edition to Std or Pro
 * only when every field matches, and Controller reads Edition to limit what it creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace CrossTalkRight
{
	public static class AZKlooch
	{
		public enum EditionType
		{
			Eval,
			Std,
			Pro
		}

		private static EditionType f;
		public static EditionType Edition
		{
			get { return f; }
			private set { f = value; }
		}

		/// <summary>
		/// Every process runs as Eval until SetLicense accepts a key.
		/// </summary>
		static AZKlooch()
		{
			Edition = EditionType.Eval;
		}

		public static bool IsPro()
		{
			return Edition == EditionType.Pro;
		}

		private static byte[] Hash(byte[] aInput)
		{
			using (MD5CryptoServiceProvider M = new MD5CryptoServiceProvider())
			{
				return M.ComputeHash(aInput);
			}
		}

		internal static string[] Decrypt(string aString)
		{
			List<string> out1 = new List<string>();
			byte[] base64Bytes = Convert.FromBase64String(aString);
			// Keeps bytes 1 to 3 of each 4-byte group plus the leftover tail, so 10 decoded bytes
			// give 2*3+2 = 8.
			byte[] fixedBase64Bytes = new byte[base64Bytes.Length / 4 * 3 + base64Bytes.Length % 4];

			for (int i = 0; i < base64Bytes.Length / 4; i++)
			{
				fixedBase64Bytes[i * 3] = base64Bytes[i * 4 + 1];
				fixedBase64Bytes[i * 3 + 1] = base64Bytes[i * 4 + 2];
				fixedBase64Bytes[i * 3 + 2] = base64Bytes[i * 4 + 3];
			}

			if (base64Bytes.Length % 4 != 0)
			{
				for (int i = 0; i < base64Bytes.Length % 4; i++)
				{
					fixedBase64Bytes[base64Bytes.Length / 4 * 3 + i] = base64Bytes[base64Bytes.Length / 4 * 4 + i];
				}
			}

			byte tRotation;
			long tStoredDataLength;
			byte[] tStoredHash;
			using (MemoryStream license = new MemoryStream(fixedBase64Bytes))
			{
				// After the strip the layout is one rotation byte, then the payload, then a
				// 16-byte MD5 of the payload after rotation.
				tRotation = (byte)license.ReadByte();
				tStoredDataLength = license.Length - 1 - 16;

				base64Bytes = new byte[tStoredDataLength];
				for (int i = 0; i < tStoredDataLength; i++)
				{
					base64Bytes[i] = (byte)license.ReadByte();
				}

				tStoredHash = new byte[16];
				for (int i = 0; i < 16; i++)
				{
					tStoredHash[i] = (byte)license.ReadByte();
				}

				for (int i = 0; i < base64Bytes.Length; i++)
				{
					// Rotates each byte left by tRotation bits; with a rotation of 1, 0x81 becomes
					// 0x03.
					base64Bytes[i] = (byte)(base64Bytes[i] << tRotation | (base64Bytes[i] >> (8 - tRotation)));
				}

				byte[] tCalculatedHash = Hash(base64Bytes);

				// A hash mismatch yields null, which SetLicense treats as an invalid key.
				if (!ByteArraysEqual(tCalculatedHash, tStoredHash))
				{
					return null;
				}
			}

			using (MemoryStream M = new MemoryStream(base64Bytes))
			{
				// Reads records made of one length byte followed by that many UTF-8 bytes; a
				// single trailing byte is not read as a record.
				while (M.Position < (M.Length - 1))
				{
					byte length = (byte)M.ReadByte();
					byte[] temp = new byte[length];
					M.Read(temp, 0, length);
					out1.Add(Encoding.UTF8.GetString(temp));
				}
			}

			return out1.ToArray();
		}

		public static void SetLicense (string aName, int aSerialNumber, string aLicenseKey)
		{
			// Any early return below leaves the edition at Eval.
			Edition = EditionType.Eval;

			string[] tParams = Decrypt(aLicenseKey);
			int count = 0;

			// The expected fields, in order, are the literal "CrossTalk", then "1", then the
			// licensee name, then the serial number as decimal text, then the edition.
			if (tParams == null || tParams.Length != 5)
			{
				return;
			}

			if (tParams[count++] != "CrossTalk")
			{
				return;
			}

			if (tParams[count++] != "1")
			{
				return;
			}

			if (String.Equals(tParams[count++], aName) == false)
			{
				return;
			}

			if (String.Equals(tParams[count++], aSerialNumber.ToString()) == false)
			{
				return;
			}

			string Edition1 = tParams[count++];
			Edition = EditionType.Eval;
			// Only an exact lowercase "std" or "pro" raises the edition; any other fifth field
			// keeps Eval.
			if (Edition1 == "std")
			{
				Edition = EditionType.Std;
			}
			else if (Edition1 == "pro")
			{
				Edition = EditionType.Pro;
			}
		}

		private static bool ByteArraysEqual(byte[] b1, byte[] b2)
		{
			if (b1.Length != b2.Length)
			{
				return false;
			}

			for (int i = 0; i < b1.Length; i++)
			{
				if (b1[i] != b2[i])
				{
					return false;
				}
			}
			return true;
		}
	}
}
