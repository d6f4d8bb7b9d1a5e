/*
 * Finds devices whose interface paths contain "vid_16d0&pid_0dae" and maps each one to its COM
 * port. GetDevices gets the path names registered under devGuid from DeviceManagement and keeps
 * the matching ones. It passes them to SearchRegistry, which matches each path's instance name
 * against the subkeys of the HKLM Enum\USB key for that VID/PID and parses the port from the
 * FriendlyName value. Results collect in comPortInfoList, which GetDevices clears first and then
 * returns, so every call hands back the same list object.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Ports;
using System.Linq;
using System.Security;
using System.Security.Permissions;
using System.Management;
using System.Management.Instrumentation;
using Microsoft.Win32;

namespace UsbPotBackEndLib
{
    ////////////////////////////////////////////////////////////////////////
    // This helper uses Microsoft Windows registry settings to find
    //  installed devices based on GUID  (a5dcbf10-6530-11d2-901f-00c04fb951ed)
    //

    public class ComPortHelper
    {
        private DeviceManagement deviceManagement = null;

        private Guid devGuid;

        /// <summary>
        /// Filled by FindDeviceFromGuid together with arrayLength, and only the first arrayLength
        /// entries are read. Both are passed by ref, so the call may replace them.
        /// </summary>
        private String[] devicePathNameArray = new String[128];
        private int arrayLength = 0;
        /// <summary>
        /// Shared result list: it is cleared at the start of GetDevices, filled by SearchRegistry
        /// and returned by reference.
        /// </summary>
        private List<ComPortInfo> comPortInfoList = null;

        // ctor
        public ComPortHelper()
        {
            deviceManagement = new DeviceManagement();
            string guidString = "a5dcbf10-6530-11d2-901f-00c04fb951ed";
            devGuid = new Guid(guidString);

            comPortInfoList = new List<ComPortInfo>();
        }

        public List<ComPortInfo> GetDevices()
        {
            List<String> deviceSubStringList = new List<String>();
            String candidateDevicePathName = "";
            // Clearing here also empties any list a caller kept from an earlier call, since that
            // is this same object.
            comPortInfoList.Clear();

            try
            {
                // A false status returns null, which callers must tell apart from an empty list
                // meaning no matching device.
                bool status=deviceManagement.FindDeviceFromGuid(devGuid, ref devicePathNameArray, ref arrayLength);

                if (status==false)
                {
                    return null;
                }
                // Go through the array and pick our devices
                for (int ndx = 0; ndx < arrayLength; ndx++)
                {
                    // Lowercased so the lowercase VID/PID literal matches however the path is
                    // cased.
                    candidateDevicePathName = devicePathNameArray[ndx].ToLower();

                    // Quick check to see if this supports USB VID/PID and is therefore our device
                    if (candidateDevicePathName.Contains("vid_16d0&pid_0dae"))
                    {
                        Debug.WriteLine("devicePathName= " + candidateDevicePathName);
                        deviceSubStringList.Add(candidateDevicePathName);
                    }
                }
            }
            catch (Exception ex)
            {
                // The message is only kept in a local; paths gathered before the exception still
                // go to SearchRegistry below.
                String exStr = ex.Message;
            }

            // With no matching path the registry is not opened and the empty list is returned.
            if (deviceSubStringList.Count > 0)
            {
                SearchRegistry(deviceSubStringList);
            }

            return comPortInfoList;
        }

        /// <summary>
        /// Turns the filtered device paths into ComPortInfo entries. Each path's third
        /// '#'-separated part is an instance name, and every subkey of the VID/PID key with an
        /// equal name has its FriendlyName parsed.
        /// </summary>
        private void SearchRegistry(List<string> filteredDevicePathList)
        {
            ComPortInfo comPortInfo = null;
            int posnStart = 0;
            string sub1 = "";
            string comPortName = "";
            bool addPortInfo = false;
            string portNumberStr = "";
            int portNumber = 0;

            // for each path, we need to grab the 2nd substring (in # b/ws)
            // this will get us the 2nd level key for the registry search
            List<String> subKey2List = new List<String>();
            for (int y = 0; y< filteredDevicePathList.Count; y++)
            {
                string[] substrings = filteredDevicePathList[y].Split(new[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
                int cntr = 0;
                foreach (var substring in substrings)
                {
                    if (cntr == 2)
                    {
                        subKey2List.Add(substring);
                    }
                    cntr++;
                }
            }

            RegistryKey adminKey = null;
            if (Environment.Is64BitProcess)
            {
                adminKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            }
            else
            {
                adminKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            }

            string subkey1 = @"SYSTEM\CurrentControlSet\Enum\USB\VID_16D0&PID_0DAE";
            RegistryKey usbRegKey = adminKey.OpenSubKey(subkey1);
            int subKeyCount = usbRegKey.SubKeyCount;

            int looper = 0;
            if (subKeyCount > 0)
            {
                foreach (var grabKey2 in usbRegKey.GetSubKeyNames())
                {
                    // Loop through the keys we obtained from the Devices initial set of subkeys
                    // compare with grabKey2

                    looper = 0;
                    // looper is the position in subKey2List and doubles as the index into
                    // filteredDevicePathList, so the two stay in step only while each path
                    // contributes exactly one name.
                    foreach (var subKey2 in subKey2List)
                    {
                        // Both sides are lowercased because the paths were lowercased while
                        // registry key names keep their case.
                        if (subKey2.ToLower() == grabKey2.ToLower())
                        {
                            Debug.WriteLine("KeyName= " + grabKey2);
                            // we've found a match, navigate to this sub key and grab the "FriendlyName" value under it
                            addPortInfo = false;

                            RegistryKey targetKey2 = usbRegKey.OpenSubKey(grabKey2);
                            string friendlyName = (string)targetKey2.GetValue("FriendlyName");
                            Debug.WriteLine("  FriendlyName = " + friendlyName);
                            if (friendlyName.Contains("COM"))
                            {
                                comPortInfo = new ComPortInfo();
                                comPortInfo.Description = friendlyName;
                                // Example: for FriendlyName "USB Serial Device (COM7)", IndexOf
                                // finds "(COM", the text after '(' is "COM7)", and removing ")"
                                // leaves "COM7".
                                posnStart = friendlyName.IndexOf("(COM");
                                sub1 = friendlyName.Substring((posnStart + 1));
                                comPortName = sub1.Replace(")", string.Empty);
                                comPortInfo.ComPort = comPortName;
                                // A name of three characters or fewer, such as "COM", has no
                                // number and is not added. For "COM7", Substring(3) gives "7",
                                // which parses to 7; negative numbers and failed parses (-1) are
                                // left out.
                                if (comPortInfo.ComPort.Length > 3)
                                {
                                    portNumberStr = comPortInfo.ComPort.Substring(3);
                                    try
                                    {
                                        portNumber = Int32.Parse(portNumberStr);
                                    }
                                    catch (Exception ex)
                                    {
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
                            if (addPortInfo)
                            {
                                comPortInfo.DeviceID = filteredDevicePathList[looper];
                                // Example: key "abc123" with ComPort "COM7" gives "ABC123 (COM7)".
                                comPortInfo.EclectricName = grabKey2.ToUpper() + " (" + comPortInfo.ComPort + ")";
                                comPortInfoList.Add(comPortInfo);
                            }
                        }
                        looper++;
                    }
                }
            }
        }
    }
}
