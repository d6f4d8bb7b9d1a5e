using System;
using System.Globalization;
using System.Diagnostics;
using System.Linq;

namespace UsbPotBackEndLib
{
    /// <summary>
    /// Parses "$PIPE,q,seq,cmd,hexpayload*CS" lines into a single reused PipeMessage that is
    /// overwritten by each valid line.
    /// </summary>
    public class ProtocolProcessor
    {
        PipeMessage pipeMessage = new PipeMessage();
        public PipeMessage PipeMessage {
            get { return pipeMessage; }
            set { pipeMessage = value; }
        }

        public bool Process(string line)
        {
            char[] delimiterChars = { ',', '*' };
            // The checksum after '*' is cut off first, so it never becomes part of the payload
            // field, even on a line that has no payload field.
            string[] args = line.Split('*')[0].Split(delimiterChars);

            bool status = false;

            if (args.Length > 0)
            {
                // pass this message along to application layer
                switch (args[0])
                {
                    case "$PIPE":
                        // Only $PIPE lines with a matching checksum update the message. Other
                        // lines return false and leave it unchanged.
                        if (ValidateChecksum(line)) {
                            status=Process_PIPE(args);
                        }
                        break;
                    default:
                        break;
                }
            }

            return status;
        }

        private bool Process_PIPE(string[] args)
        {
            try
            {
                // Fewer than five fields make the indexing throw, and the method returns false.
                // Fields parsed before the throw stay changed.
                if (args[1].Length > 0)
                    pipeMessage.QueryType = args[1][0];

                if (args[2].Length > 0)
                {
                    pipeMessage.SeqNumber = Int32.Parse(args[2]);
                }

                if (args[3].Length > 0)
                {
                    pipeMessage.CmdCode = (CmdCodeEnum)(Byte.Parse(args[3]));
                }

                	// parse the hex-encoded payload
                if (args[4].Length>0)
                {
                    string hexDataString = args[4];
                    byte[] payloadArr = HexHelper.HexStringToBytes(hexDataString);
                    pipeMessage.Payload = payloadArr;
                }
                else
                {
                    pipeMessage.Payload = null;
                }
            }
            catch (Exception ex)
            {
                String errExMsg = ex.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// XOR of every char before '*', skipping '$', compared with the hex after '*'. Example:
        /// "$AB*03" gives 0x41^0x42 = 0x03, so it is valid. A missing '*' compares with 0, and empty
        /// or bad hex after '*' fails.
        /// </summary>
        public static bool ValidateChecksum(string line)
        {
            int checksum = 0;
            int foundChecksum = 0;

            // calc checksum from $ (don't include '$')
            for (int ndx = 0; ndx < line.Length; ndx++)
            {
                // The cast to byte keeps only the low 8 bits of each char.
                byte aByte = (byte)line[ndx];
                if (aByte == '*')
                {
                    string checkSumHexStr = line.Substring(ndx + 1);
                    if (!int.TryParse(checkSumHexStr, System.Globalization.NumberStyles.HexNumber, null, out foundChecksum))
                    {
                        return false;
                    }
                    break;
                }
                if (aByte != '$')
                {
                    checksum = checksum ^ aByte;
                }
            }
            if (checksum == foundChecksum) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same XOR as ValidateChecksum, for building outgoing lines; the caller appends '*' and
        /// the hex value.
        /// </summary>
        public static int GenerateChecksum(string line)
        {
            int checksum = 0;

            // calc checksum from $ (don't include '$')
            for (int ndx = 0; ndx < line.Length; ndx++)
            {
                byte aByte = (byte)line[ndx];
                if (aByte == '*')
                {
                    break;
                }
                if (aByte != '$')
                {
                    checksum = checksum ^ aByte;
                }
            }

            return checksum;
        }
    }
}
