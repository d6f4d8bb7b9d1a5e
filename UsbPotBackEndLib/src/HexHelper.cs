/*
 * Static conversions between hex text, numbers and bytes; failures come back as -1 or null instead
 * of exceptions.
 */
using System;
using System.Globalization;
using System.Text;

namespace UsbPotBackEndLib
{
    public class HexHelper
    {
        /// <summary>
        /// Example: "1F" gives 31. A "0x" prefix or other bad text gives -1, the same value that
        /// "FFFFFFFF" parses to.
        /// </summary>
        public static int HexStringToNumber(string hexString)
        {
            int retVal = -1;
            try
            {
                retVal = Int32.Parse(hexString, System.Globalization.NumberStyles.HexNumber);
            }
            catch (Exception ex)
            {
                String msg = ex.Message;
            }

            return retVal;
        }

        /// <summary>
        /// Null, odd-length or bad hex input gives null. Example: "0A1F" gives {0x0A, 0x1F}.
        /// </summary>
        public static byte[] HexStringToBytes(string hexString)
        {
            if (hexString == null)
                return null;

            int len = hexString.Length;

            if (len % 2 == 1)
                return null;

            int arrLen = len / 2;

            byte[] result = new byte[arrLen];

            try
            {
                for (int i = 0; i != arrLen; i++)
                {
                    // Each pair of characters becomes one byte. A non-hex pair throws, and the
                    // catch turns the whole result into null.
                    result[i] = (byte)int.Parse(hexString.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber);
                }
            }
            catch (Exception ex)
            {
                // if parsing fails, finish up gracefully
                String exMsg = "ERROR [HexHelper]: " + ex.Message;
                return null;
            }
            
            return result;
        }

        /// <summary>
        /// Two lowercase digits per byte, so {0x0A, 0x1F} gives "0a1f", which HexStringToBytes
        /// turns back into the same bytes; null gives an empty string.
        /// </summary>
        public static string BytesToHexString(byte[] ba)
        {
            if (ba == null)
                return string.Empty;

            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
                hex.AppendFormat("{0:x2}", b);

            return hex.ToString();
        }
    }
}
