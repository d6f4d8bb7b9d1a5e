using System.Text;

namespace UsbPotLib
{
    /// <summary>
    /// One decoded $PIPE line. ProtocolProcessor reuses a single instance, so fields keep their
    /// values between lines unless a line overwrites them.
    /// </summary>
    public class PipeMessage
    {
        // Q >> template commands for testing tx/rx
        // S >> one-time commands like send motor cmd
        public char QueryType = 'Q';

        // 0-255 user assigned seq/id
        public byte SeqNumber = 0;

        public CmdCodeEnum CmdCode = CmdCodeEnum.GetComPortList;

        // null / zero length if not used, size can vary
        public byte[] Payload = null;

        /// <summary>
        /// Multi-line text for display only. Payload is printed as hex and left blank when null.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("QueryType={0},\r\n", QueryType);
            sb.AppendFormat("SeqNumber={0},\r\n", SeqNumber);
            sb.AppendFormat("CmdCode={0},\r\n", CmdCode);
            if (Payload != null)
            {
                // need to convert byte to 2 chars hex
                string s = HexHelper.BytesToHexString(Payload);
                sb.AppendFormat("Payload={0}", s);
            }
            else
            {
                sb.Append("Payload=");
            }
            
            return sb.ToString();
        }
    }
}
