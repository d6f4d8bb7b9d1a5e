/*
 * Command codes stored in a single byte, numbered from zero in declaration order.
 */
namespace UsbPotLib
{
    public enum CmdCodeEnum : byte
    {
        NoOp,
        Ping,
        UsbDeviceChange,
        GetComPortList,
        OpenComPort,
        CloseComPort,
        WriteRDAC,
        ReadRDAC,
        StoreRDAC,
        WriteCtrlReg,
        ReadCtrlReg,
        ReadMemory,
        ConsoleCommand,
        PingWatchdog,
        /// <summary>
        /// Set explicitly to 255, the top of the byte range.
        /// </summary>
        ExtendedCommand = 0xFF
    }

}
