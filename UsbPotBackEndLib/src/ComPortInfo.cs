/*
 * Holds one device's COM port details and offers a second way to find them, through WMI.
 * GetListWithDeviceID connects to root\cimv2 on the local machine and queries Win32_PnPEntity for
 * entries whose DeviceID contains the VID/PID pattern. It parses a COM port from each Caption the
 * same way ComPortHelper parses FriendlyName, and keeps only entries whose Status contains "OK". A
 * fresh list is built on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Text;

namespace UsbPotBackEndLib
{
    public class ComPortInfo
    {
        public string DeviceID { get; set; }
        public string ComPort { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Instance name and port, for example "ABC123 (COM7)". The WMI path keeps the instance
        /// name's case, while ComPortHelper uppercases it.
        /// </summary>
        public string EclectricName { get; set; }

        /// <summary>
        /// Connection and query errors are not caught here and reach the caller; a failed
        /// port-number parse only leaves that device out.
        /// </summary>
        public static List<ComPortInfo> GetListWithDeviceID()
        {
            List<ComPortInfo> comPortInfoList = new List<ComPortInfo>();

            // ref: http://stackoverflow.com/questions/16718518/how-to-get-connected-to-wmi-using-windows-service
            ConnectionOptions connectionOptions;
            connectionOptions = new ConnectionOptions();
            // Connects under the calling process's identity with its privileges enabled.
            connectionOptions.Impersonation = System.Management.ImpersonationLevel.Impersonate;
            connectionOptions.Authentication = System.Management.AuthenticationLevel.Default;
            connectionOptions.EnablePrivileges = true;
            // Built from the local machine name, so the query always runs against this computer.
            string path = String.Format(@"\\{0}\root\cimv2", Environment.MachineName);

            ManagementScope scope;
            scope = new ManagementScope();
            scope.Path = new ManagementPath(path);
            scope.Options = connectionOptions;
            scope.Connect();

            // we call this the "eclectic match" since we're looking for a string pattern in the "DeviceID" string
            string eclecticMatch = "VID_16D0&PID_0DAE";

            ObjectQuery objectQuery;
            // The '%' wildcards on both sides match the VID/PID pattern anywhere inside DeviceID.
            objectQuery = new ObjectQuery("SELECT * FROM Win32_PnPEntity WHERE DeviceID LIKE '%" + eclecticMatch + "%'");

            using (ManagementObjectSearcher moSearcher = new ManagementObjectSearcher(scope, objectQuery))
            {
                ManagementObjectCollection moCollection = null;
                moCollection = moSearcher.Get();

                bool addPortInfo = false;
                string portNumberStr = "";
                int portNumber = 0;
                ComPortInfo comPortInfo = null;
                int posnStart = 0;
                string sub1 = "";
                string comPortName = "";
                object mangObjStatus = null;
                object mangObjCaption = null;
                object mangDeviceId = null;
                // These values persist across loop iterations, except statusStr, which each device
                // clears first: a device with a null Status is left out.
                string statusStr = null;
                string captionStr = null;
                string deviceIDStr = null;

                foreach (var q in moCollection)
                {
                    addPortInfo = false;
                    statusStr = "";

                    if (q != null)
                    {
                        mangObjStatus = q["Status"];
                        mangObjCaption = q["Caption"];
                        mangDeviceId = q["DeviceID"];

                        if (mangObjStatus != null)
                        {
                            statusStr = mangObjStatus.ToString();
                        }

                        if (mangObjCaption != null)
                        {
                            captionStr = mangObjCaption.ToString();
                            if (captionStr.Contains("COM"))
                            {
                                // parse COM port #
                                comPortInfo = new ComPortInfo();
                                comPortInfo.Description = captionStr;
                                // Example: Caption "USB Serial Device (COM7)" gives ComPort "COM7"
                                // after cutting from '(' and removing ")".
                                posnStart = captionStr.IndexOf("(COM");

                                sub1 = captionStr.Substring((posnStart + 1));
                                comPortName = sub1.Replace(")", string.Empty);
                                comPortInfo.ComPort = comPortName;
                                // Names of three characters or fewer have no number. Otherwise the
                                // text after "COM" must parse, and a negative result or a failure
                                // (-1) leaves the device out.
                                if (comPortInfo.ComPort.Length > 3)
                                {
                                    portNumberStr = comPortInfo.ComPort.Substring(3);
                                    try {
                                        portNumber = Int32.Parse(portNumberStr);
                                    }
                                    catch (Exception ex) {
                                        String errMsg = ex.Message;
                                        portNumber = -1;
                                    }

                                    // don't add if we couldn't parse the # port
                                    if (portNumber > -1)
                                    {
                                        addPortInfo = true;
                                    }
                                }
                            }
                        }

                        if (addPortInfo)
                        {
                            // Without a DeviceID the entry keeps a null DeviceID and EclectricName
                            // but can still be added below.
                            if (mangDeviceId != null)
                            {
                                deviceIDStr = mangDeviceId.ToString();
                                comPortInfo.DeviceID = deviceIDStr;

                                // parse the friendly name
                                posnStart = comPortInfo.DeviceID.LastIndexOf("\\");
                                // Example: DeviceID "USB\VID_16D0&PID_0DAE\ABC123" gives the part
                                // after the last backslash, "ABC123", and EclectricName "ABC123
                                // (COM7)".
                                sub1 = comPortInfo.DeviceID.Substring((posnStart + 1));
                                comPortInfo.EclectricName = sub1 + " (" + comPortInfo.ComPort + ")";
                            }

                            // A device whose Status lacks "OK", including a null Status left as
                            // "", is parsed but not added.
                            if (addPortInfo && statusStr.Contains("OK")) {
                                comPortInfoList.Add(comPortInfo);
                            }
                        }
                    }
                }
            }

            return comPortInfoList;
        }

        /// <summary>
        /// Four labelled lines separated by CRLF, the last with no trailing CRLF; null properties
        /// print as empty text.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("DevicePath: {0}\r\n", DeviceID);
            sb.AppendFormat("Description: {0}\r\n", Description);
            sb.AppendFormat("ComPort: {0}\r\n", ComPort);
            sb.AppendFormat("EclectricName: {0}", EclectricName);

            return sb.ToString();
        }
    }
}
