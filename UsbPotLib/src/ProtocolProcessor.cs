/*
 * Parses lines shaped like "$PIPE,type,seq,cmd,hexpayload*checksum" into one stored PipeMessage
 * that each accepted line overwrites. Process splits off the checksum, dispatches on the first
 * field, and fills the message only when the XOR checksum matches. GenerateChecksum computes the
 * same XOR for building outgoing lines.
 */
using System;

namespace UsbPotLib
{
    public class ProtocolProcessor
    {
        public PipeMessage PipeMessage
        {
            get
            {
                return pipeMessage;
            }
            set
            {
                pipeMessage = value;
            }
        }

        public bool Process(string line)
        {
            // The checksum after '*' is cut off first, so it never lands in a field. For example,
            // "$PIPE,Q,5,3,0a1b*hh" splits into $PIPE, Q, 5, 3 and 0a1b.
            char[] chars = { ',', '*' };
            string[] args = line.Split('*')[0].Split(chars);
            bool success = false;

            if (args.Length == 0) return false;

            // Only "$PIPE" is recognised; any other first field returns false.
            switch (args[0])
            {
                case "$PIPE":
                    if (ValidateChecksum(line))
                    {
                        success = Process_PIPE(args);
                    }
                    break;
            }

            return success;
        }

        /// <summary>
        /// Fields are written in order, so a failure partway, such as a missing field or a seq of
        /// "300" overflowing byte, returns false with the earlier fields already changed. Empty
        /// fields keep their previous values, except the payload.
        /// </summary>
        private bool Process_PIPE(string[] args)
        {
            try
            {
                if (args[1].Length > 0)
                    pipeMessage.QueryType = args[1][0]; // char

                if (args[2].Length > 0)
                {
                    pipeMessage.SeqNumber = byte.Parse(args[2]);
                }

                if (args[3].Length > 0)
                {
                    // The cast accepts any value from 0 to 255, even one that is not a named
                    // CmdCodeEnum member.
                    pipeMessage.CmdCode = (CmdCodeEnum)byte.Parse(args[3]);
                }

                if (args[4].Length > 0)
                {
                    string hexStr = args[4];
                    // An odd-length or non-hex payload is stored as null.
                    byte[] buffer = HexHelper.HexStringToBytes(hexStr);
                    pipeMessage.Payload = buffer;
                }
                else
                {
                    pipeMessage.Payload = null;
                }

                int counter = 0;
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                return false;
            }
            return true;
        }

        public static bool ValidateChecksum(string line)
        {
            int cs = 0;
            int checksum = 0;
            for (int i = 0; i < line.Length; ++i)
            {
                byte b = (byte)line[i];
                if (b == '*') // stop checksum
                {
                    // For example, in "$AB*03", 'A' (0x41) XOR 'B' (0x42) is 0x03, which matches.
                    // Without a '*', the checksum stays 0.
                    string s = line.Substring(i + 1);
                    // Empty, non-hex or too long text after '*' fails the line.
                    if (!int.TryParse(s, System.Globalization.NumberStyles.HexNumber, null, out checksum))
                    {
                        return false;
                    }
                    break;
                }
                else if (b != '$')  // ignore start of packet char $
                {
                    cs ^= b;
                }
            }

            return cs == checksum;
        }

        /// <summary>
        /// The result is a plain int; the caller formats it as hex after '*'.
        /// </summary>
        public static int GenerateChecksum(string line)
        {
            int cs = 0;
            for (int i = 0; i < line.Length; ++i)
            {
                byte b = (byte)line[i];
                if (b == '*') // stop checksum
                {
                    break;
                }
                else if (b != '$')  // ignore start of packet char $
                {
                    cs ^= b;
                }
            }

            return cs;
        }


        private PipeMessage pipeMessage = new PipeMessage();
        
    }
}
