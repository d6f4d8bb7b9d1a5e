using System;

namespace UsbPotBackEndLib
{
    /// <summary>
    /// enumerates the Command Codes for the USB Pot Controller
    /// see document UsbPotController-DeviceSpec_REV0.PDF for details
    /// </summary>
    public enum CmdCodeEnum : byte
    {
        /// <summary>
        /// Take No Action
        /// </summary>
        NoOp = 0x00,

        /// <summary>
        /// Request a Ping response from the device.
        /// </summary>
        Ping = 0x01,

        /// <summary>
        /// Report a USB Device Change.
        /// </summary>
        UsbDeviceChange = 0x02,

        /// <summary>
        /// Get a list of available Com Ports.
        /// </summary>
        GetComPortList = 0x03,

        /// <summary>
        /// Open the specified Com Port.
        /// </summary>
        OpenComPort = 0x04,

        /// <summary>
        /// Close the currently opened Com Port.
        /// </summary>
        CloseComPort = 0x05,

        /// <summary>
        /// UP_nDn data, UK_nInc data
        /// </summary>
        WriteRDAC = 0x06,

        /// <summary>
        /// Read current RDAC value
        /// </summary>
        ReadRDAC = 0x07,

        /// <summary>
        /// Store RDAC value in EEMEM
        /// </summary>
        StoreRDAC = 0x08,

        /// <summary>
        /// Write Control Reg, data[0-1]
        /// </summary>
        WriteCtrlReg = 0x09,

        /// <summary>
        /// Read current Control Reg
        /// </summary>
        ReadCtrlReg = 0x0A,

        /// <summary>
        /// Read 25LC020 RDAC Contents
        /// </summary>
        ReadMemory = 0x0B,

        /// <summary>
        /// console data
        /// </summary>
        ConsoleCommand = 0x0C,

        /// <summary>
        /// hardware watchdog IC
        /// </summary>
        PingWatchdog   = 0x0D,

        /// <summary>
        /// General purpose command code denoting more codes follow
        /// (currently reserved)
        /// </summary>
        ExtendedCommand = 0xFF

    } // enum CmdCodeEnum
}
