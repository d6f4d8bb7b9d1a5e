/*
 * Fields of one "$PIPE" message, filled by ProtocolProcessor.Process_PIPE. ToString prints one
 * field per line, with the payload as lowercase hex.
 */
using System.Linq;
using System.Text;

namespace UsbPotBackEndLib
{
    public class PipeMessage
    {
        /// <summary>
        /// Process_PIPE overwrites a field only when its text is non-empty, so defaults or earlier
        /// values stay; only Payload resets to null.
        /// </summary>
        public char QueryType = 'Q';
        public int SeqNumber = 0;
        public CmdCodeEnum CmdCode = CmdCodeEnum.GetComPortList;
        public byte[] Payload = null;
        
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("QueryType={0},\r\n", QueryType);
            sb.AppendFormat("SeqNumber={0},\r\n", SeqNumber);
            sb.AppendFormat("CmdCode={0},\r\n", CmdCode);
            if (Payload!=null)
            {
                string hexDataString = HexHelper.BytesToHexString(Payload);
                sb.AppendFormat("Payload={0}", hexDataString);
            }
            else
            {
                sb.Append("Payload=");
            }

            return sb.ToString();
        }
    }
}
