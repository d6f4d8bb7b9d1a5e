/*
 * Converts between hex text and values: a whole hex string to an int, each pair of hex digits to
 * one byte, and a byte array back to lowercase hex. The two parsers return -1 or null on bad input
 * instead of throwing.
 */
using System;
using System.Text;
using System.Globalization;

namespace UsbPotLib
{
    public class HexHelper
    {
        public static int HexStringToNumber(string hexString)
        {
            // -1 is returned when parsing throws, e.g. for "zz" or null; NumberStyles.HexNumber
            // does not accept a "0x" prefix.
            int result = -1;
            try
            {
                result = int.Parse(hexString, NumberStyles.HexNumber);
            }
            catch (Exception ex)
            {
                string s = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Two hex chars per byte: "0a1b" gives { 0x0a, 0x1b }. Odd-length, non-hex or null input
        /// returns null.
        /// </summary>
        public static byte[] HexStringToBytes(string hexString)
        {
            if (hexString == null) return null;

            int charCount = hexString.Length;
            if (charCount % 2 == 1) return null;

            int numBytes = charCount / 2;
            byte[] bytes = new byte[numBytes];
            try
            {
                for (int i = 0; i != numBytes; ++i)
                {
                    // Each two-char slice is parsed on its own, so "0a1g" throws on "1g" and the
                    // call returns null rather than a partial array.
                    bytes[i] = (byte)int.Parse(hexString.Substring(i * 2, 2), NumberStyles.HexNumber);
                }
            }
            catch (Exception ex)
            {
                string msg = "ERROR [HexHelper]: " + ex.Message;
                int dummy = 0;
                return null;
            }
            return bytes;
        }

        public static string BytesToHexString(byte[] ba)
        {
            // Null gives an empty string, not null.
            if (ba == null) return string.Empty;

            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
            {
                // x2 pads to two lowercase digits, so { 0x0a, 0x1b } gives "0a1b", which
                // HexStringToBytes turns back into the same bytes.
                hex.AppendFormat("{0:x2}", b);
            }
            return hex.ToString();
        }

    }
}
