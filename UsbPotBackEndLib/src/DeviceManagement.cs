using System;
using System.Runtime.InteropServices;

namespace UsbPotBackEndLib
{
    /// <summary>
    /// Provides methods to facilitate USB device management.
    /// </summary>
    public sealed class DeviceManagement
    {
        #region Module Properties
        // the name of this module
        private const string ModuleName = "Device Management";
        #endregion // Module Properties

        #region Public Methods
        /// <summary>
        /// An application rarely requires the SetupAPI library to enumerate individual device interfaces. 
        /// The functions provided in SetupAPI are more often used to retrieve details of devices installed 
        /// on a system. 
        /// 
        /// The function accepts a device interface Guid and builds an array of device path names for any 
        /// devices containing device interfaces of this class.
        /// 
        /// to test use with myGuid = {1d4b2365-4749-48ea-b38d-892ce82fa149}
        /// which is GUID_DEVINTERFACE_USBPORT
        /// </summary>
        /// <param name="myGuid"></param>
        /// <param name="devicePathName"></param>
        /// <param name="arrayLength"></param>
        /// <returns></returns>
        public bool FindDeviceFromGuid(Guid myGuid, ref string[] devicePathName, ref int arrayLength)
        {
            // Starts at zero so the first SetupDiGetDeviceInterfaceDetail call passes an empty
            // buffer and only receives the required size. The second call reuses this value as
            // both the buffer size and the output.
            int bufferSize = 0;
            IntPtr info = IntPtr.Zero;
            WinApi.SP_DEVICE_INTERFACE_DATA interfaceInfo = new WinApi.SP_DEVICE_INTERFACE_DATA();

            try
            {
                // ### 1 ###
                // call SetupDiGetClassDevs to obtain a handle to an opaque device information set that
                // describes the device interfaces supported by all the USB collections currently 
                // installed in the system. the application should specify DIGCF_PRESENT and 
                // DIGCF_INTERFACEDEVICE in the Flags parameter passed to SetupDiGetClassDevs.
                info = WinApi.SetupDiGetClassDevs(ref myGuid, IntPtr.Zero, IntPtr.Zero, WinApi.DIGCF_PRESENT | WinApi.DIGCF_DEVICEINTERFACE);

                // ### 2 ###
                // call SetupDiEnumDeviceInterfaces() on the handle obtained in the first step. this populates
                // the device_interface_data structure with the interface characteristics.
                // at this point this information is only available for supported devices.
                // 
                // iterate through the device list.

                bool success = true;
                bool deviceFound = false;
                int idx = 0;    // device index

                // SetupAPI checks cbSize against its own structure size, so the size is taken from
                // the marshalled layout. That is 28 bytes in a 32-bit process and 32 in a 64-bit
                // one, because Reserved is pointer-sized. It is set once before the loop, and each
                // enumeration call fills in the other fields.
                interfaceInfo.cbSize = Marshal.SizeOf(interfaceInfo);

                // The loop ends at the first index SetupDiEnumDeviceInterfaces rejects, normally
                // when the set has no more interfaces. If index 0 already fails, nothing is
                // written, arrayLength becomes 0 and the method returns false.
                while (success)
                {
                    // idx is both the member index passed to SetupAPI and the slot in
                    // devicePathName, so indexes must stay consecutive from 0.
                    success = WinApi.SetupDiEnumDeviceInterfaces(info, IntPtr.Zero, ref myGuid, idx, ref interfaceInfo);
                    if (success)
                    {
                        // ### 3 ###
                        // determine the details for each device interface
                        // the details include the device path which can be used with the call to CreateFile()
                        // to return a handle that can be used in subsequent I/O operations.
                        // this is accomplished by calling SetupDiGetDeviceInterfaceDetail().
                        // the second call to SetupDiGetDeviceInterfaceDetail() returns the device path.
                        // the details include the device path.

                        // get the buffer size
                        WinApi.SetupDiGetDeviceInterfaceDetail(info, ref interfaceInfo, IntPtr.Zero, 0, ref bufferSize, IntPtr.Zero);

                        // allocate memory for the buffer size
                        IntPtr detailIfacePtr = Marshal.AllocHGlobal(bufferSize);

                        // assign the size to the detail structure
                        int detailSize;

                        // This is the cbSize of the native SP_DEVICE_INTERFACE_DETAIL_DATA, not of
                        // the buffer. SetupAPI expects the structure size including one character
                        // and padding. In 32-bit that gives 4 + 2 = 6 for Unicode, or 4 + 1 = 5
                        // for ANSI, while 64-bit pads the structure to 8. Any other value makes
                        // the second call fail.
                        if (IntPtr.Size == 4)
                            detailSize = (4 + Marshal.SystemDefaultCharSize);
                        else
                            detailSize = 8;

                        // Only the first four bytes are written here; the rest of the buffer is
                        // filled by the second call.
                        Marshal.WriteInt32(detailIfacePtr, detailSize);

                        // now call SetupDiGetDeviceInterfaceDetail() again to get the devicepath info
                        WinApi.SetupDiGetDeviceInterfaceDetail(info, ref interfaceInfo, detailIfacePtr, bufferSize, ref bufferSize, IntPtr.Zero);

                        // get the path device path from the details
                        // NOTE: this requires adding four bytes to the result pointer
                        // as interop doesn't play nice with getting structures back from native calls.
                        IntPtr detailPathPtr = new IntPtr(detailIfacePtr.ToInt64() + 4);
                        // DevicePath follows the 4-byte cbSize directly in both 32-bit and 64-bit,
                        // hence the fixed offset. PtrToStringAuto reads up to the terminating null
                        // with the same character width that CharSet.Auto chose for the call.
                        // devicePathName is not allocated here, so the caller must pass an array
                        // with room for every index reached, at most 128 entries.
                        devicePathName[idx] = Marshal.PtrToStringAuto(detailPathPtr);

                        // free the buffer
                        if (detailIfacePtr != IntPtr.Zero)
                        {
                            // Freed inside the iteration, so each interface gets a fresh buffer
                            // sized for its own path.
                            Marshal.FreeHGlobal(detailIfacePtr);
                        }

                        deviceFound = true;

                        // After the increment, idx equals the number of paths stored so far.
                        ++idx;

                        // to be safe do not allow more than 128 devices to be handled
                        if (idx > 127)
                        {
                            // Caps the result at 128 paths (indexes 0 to 127), and any further
                            // interfaces in the set are ignored. For example, with 130 interfaces,
                            // arrayLength becomes 128.
                            break;
                        }
                    }
                }

                // Set only when the loop exits normally; if an exception is thrown, arrayLength
                // keeps the caller's value.
                arrayLength = idx;
                // Equivalent to idx > 0.
                return (deviceFound);

            }
            finally
            {
                // ### 5 ###
                // clean up the devices
                if (info != IntPtr.Zero)
                {
                    // Runs on every exit path, including exceptions, so the device information set
                    // from SetupDiGetClassDevs is released on each call that obtained one.
                    WinApi.SetupDiDestroyDeviceInfoList(info);
                }
            }
        }
        #endregion // Public Methods

        #region WinApi Library
        /// <summary>
        /// provides functions to facilitate management of setup api functions from a C# application
        /// uses Platform Invoke Services (PInvoke) to import PE functions and DLL's.
        /// </summary>
        public static class WinApi
        {
            /// <summary>
            /// this value is used to filter enumerated devices to only those that are present
            /// and contained in a device information set as a parameter for the 
            /// SetupDiGetClassDevs() function.
            /// </summary>
            public const int DIGCF_PRESENT = 0x00000002;

            /// <summary>
            /// this value is used to filter enumerated devices to only those that expose a device interface
            /// and contained in a device information set as a parameter for the 
            /// SetupDiGetClassDevs() function.
            /// </summary>
            public const int DIGCF_DEVICEINTERFACE = 0x00000010;


            /// <summary>
            /// creates an empty device information set and optionally associates the set with a 
            /// device setup class and a local machine.
            /// </summary>
            /// <param name="ClassGuid">The GUID for the device setup class.</param>
            /// <param name="hwndParent"></param>
            /// <returns>returns a pointer to the device information list on success
            /// returns IntPtr.Zero on failure.</returns>
            [DllImport("setupapi.dll", SetLastError = true, ExactSpelling = false)]
            public static extern IntPtr SetupDiCreateDeviceInfoList
            (
                ref Guid ClassGuid,
                IntPtr hwndParent
            );


            /// <summary>
            /// deletes a device information set and frees all associated memory.
            /// </summary>
            /// <param name="DeviceInfoSet">Handle to the device information set to delete.</param>
            /// <returns>returns non-zero on success, 0 on error.</returns>
            [DllImport("setupapi.dll", SetLastError = true, ExactSpelling = false)]
            public static extern Int32 SetupDiDestroyDeviceInfoList
            (
                IntPtr DeviceInfoSet
            );


            /// <summary>
            /// returns information about a device interface.
            /// see http://msdn2.microsoft.com/en-us/library/aa363163.aspx for parameter details
            /// </summary>
            /// <param name="DeviceInfoSet"></param>
            /// <param name="DeviceInfoData"></param>
            /// <param name="InterfaceClassGuid"></param>
            /// <param name="MemberIndex"></param>
            /// <param name="DeviceInterfaceData"></param>
            /// <returns></returns>
            [DllImport("setupapi.dll", SetLastError = true, ExactSpelling = false)]
            public static extern Boolean SetupDiEnumDeviceInterfaces
            (
                IntPtr DeviceInfoSet,
                IntPtr DeviceInfoData,
                ref Guid InterfaceClassGuid,
                Int32 MemberIndex,
                ref SP_DEVICE_INTERFACE_DATA DeviceInterfaceData
            );


            /// <summary>
            /// returns a handle to a device information set (HDEVINFO) that contains the requested 
            /// device information elements for a local computer.
            /// </summary>
            /// <param name="ClassGuid">pointer to the GUID for a device setup class or a device 
            /// interface class.</param>
            /// <param name="Enumerator">pointer to a NULL-terminated string that 
            /// specifies: 
            /// 
            /// 1)An identifier (ID) of a Plug and Play (PnP) enumerator.This ID is a PnP vendor ID, 
            /// optionally followed by a PnP device ID, formatted as follows : 
            /// 
            /// PCI\VEN_xxxx&amp;DEV_yyyy
            /// where PCI is the PnP vendor ID supplied by the PnP enumerator portion 
            /// of setup classes, VEN_xxxx is the hexidecimal vendor ID, and DEV_yyyy is the 
            /// hexidecimal device ID.
            /// 
            /// This parameter can also specify just a PnP vendor ID, as follows : 
            /// 
            /// PCI
            /// 
            /// SetupDiGetClassDevs will return a list of devices of a specified setup class that are 
            /// from the specified vendor. 
            /// 
            /// This parameter can be NULL.If NULL, SetupDiGetClassDevs will return a list of 
            /// devices of the specified setup class from any vendor.Note that if ClassGuid is set 
            /// to the special GUID_DEVINTERFACE_BUSPORT, it matters not that the Enumerator parameter 
            /// is NULL since that GUID has a one - to - one relationship with that device class.
            /// 
            /// 2) The TerminalServerAddress of a remote machine, if the DIGCF_REMOTE flag is 
            /// passed in the Flags parameter.
            /// 
            /// sample call:
            /// 	intPtr = SetupDiGetClassDevs (ref guidGuidObject, IntPtr.Zero, IntPtr.Zero, DIGCF_PRESENT | DIGCF_DEVICEINTERFACE);
            /// </param>
            /// <param name="hwndParent">optional top - level window that is to be used for any 
            /// user interface that is related to the device information set.This handle is 
            /// optional and can be set to NULL. If a user interface is not required, a NULL handle 
            /// should be specified. If a user interface is required, this parameter must specify a 
            /// valid window handle if the Flags parameter is set to DIGCF_PRESENT, is not set to 
            /// DIGCF_DEVICEINTERFACE, and has a non - NULL Enumerator value.For most device setup 
            /// functions where the DIGCF_PRESENT flag is not set in the Flags parameter, any device - specific pop - up dialogs
            /// appear on the user's current desktop.
            ///
            /// NOTE: a device information set returned by the SetupDiGetClassDevs function must 
            /// have a corresponding call to SetupDiDestroyDeviceInfoList when it is no longer required.
            /// 
            /// - SPECIAL NOTE- This function returns ERROR_INVALID_DATA, if the ClassGuid is valid, but 
            ///                 there are no drivers currently installed for devices of that class. 
            /// </param>
            /// <param name="Flags">specifies control options that filter the device information 
            /// elements that are added to the device information set.
            /// This parameter can be a bitwise OR of the following values : 
            /// 
            /// DIGCF_ALLCLASSES -
            /// Return a list of installed devices for all device setup classes or selected via
            /// the ClassGuid parameter.
            /// 
            /// DIGCF_DEFAULT -
            /// Return only the device that is associated with the system default device interface, if
            /// one is set, for the specified device interface classes.If this flag is set, the  
            /// DIGCF_DEVICEINTERFACE
            /// flag must also be set.
            /// 
            /// DIGCF_DEVICEINTERFACE
            ///             Return a list of devices that expose a device interface of a device interface class
            ///             specified by the GUID that is passed in the ClassGuid parameter.If this flag is not set,
            ///             ClassGuid must specify a device setup class, and the function will
            ///             return an element for each device that meets any other filter  
            ///             requirements(such as enumerator, and architecture).
            /// 
            /// DIGCF_PRESENT
            ///             Return only devices that are currently present in a system.
            /// 
            /// DIGCF_PROFILE
            ///             Return only devices that are a part of the current hardware profile
            ///             NOTE: DIGCF_PROFILE is not used in Windows XP and is present
            ///                   merely for completeness and backwards compatibility.
            /// </param>
            /// <returns>returns a handle to a device information set that contains all installed
            /// devices that matched the supplied parameters.</returns>
            [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
            public static extern IntPtr SetupDiGetClassDevs
            (
                ref Guid ClassGuid,
                IntPtr Enumerator,
                IntPtr hwndParent,
                Int32 Flags
            );


            /// <summary>
            /// SetupDiGetDeviceInterfaceDetail returns details about a device interface.
            /// </summary>
            /// <param name="DeviceInfoSet">pointer to a device information set that contains the
            /// device interface for which to retrieve details.This handle is typically returned
            /// by SetupDiGetClassDevs.</param>
            /// <param name="DeviceInterfaceData">pointer to an SP_DEVICE_INTERFACE_DATA structure that 
            /// specifies the interface in DeviceInfoSet for which to retrieve details.A call to 
            /// SetupDiEnumDeviceInterfaces returns this structure.
            /// </param>
            /// <param name="DeviceInterfaceDetailData">pointer to an SP_DEVICE_INTERFACE_DETAIL_DATA
            /// structure to receive information about the specified interface.This parameter is 
            /// optional and can be NULL.</param>
            /// <param name="DeviceInterfaceDetailDataSize">size of the DeviceInterfaceDetailData buffer.
            /// The buffer must be at least (offsetof(SP_DEVICE_INTERFACE_DETAIL_DATA, DevicePath) + 1) 
            /// so that the cbSize member can be set to (offsetof(SP_DEVICE_INTERFACE_DETAIL_DATA,
            /// DevicePath) + sizeof(TCHAR)).</param>
            /// <param name="RequiredSize">pointer to a variable of type DWORD that receives the required 
            /// size of the DeviceInterfaceDetailData buffer.This size includes the size of the fixed 
            /// declared members of the structure(cbSize) and the variable-length NULL-terminated string 
            /// that is returned in the DevicePath member.</param>
            /// <param name="DeviceInfoData">pointer to a buffer that receives information about the device
            /// that supports the requested interface.The caller must set DeviceInfoData.cbSize to
            /// sizeof(SP_DEVINFO_DATA).
            /// </param>
            /// <returns>returns non-zero if successful, or 0 otherwise.</returns>
            [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Auto)]
            public static extern Boolean SetupDiGetDeviceInterfaceDetail
            (
                IntPtr DeviceInfoSet,
                ref SP_DEVICE_INTERFACE_DATA DeviceInterfaceData,
                IntPtr DeviceInterfaceDetailData,
                Int32 DeviceInterfaceDetailDataSize,
                ref Int32 RequiredSize,
                IntPtr DeviceInfoData
            );


            /// <summary>
            /// defines a device instance that is a member of a device information set.
            /// </summary>
            public struct SP_DEVINFO_DATA
            {
                public Int32 cbSize;
                public Guid ClassGuid;
                public Int32 DevInst;
                public Int32 Reserved;
            }


            /// <summary>
            /// contains a device interface's instance identifier.
            /// </summary>
            public struct SP_DEVICE_INTERFACE_DATA
            {
                /// <summary>
                /// The layout must match the native structure. Reserved is IntPtr so that
                /// Marshal.SizeOf follows the process bitness.
                /// </summary>
                public Int32 cbSize;
                public Guid InterfaceClassGuid;
                public Int32 Flags;
                public IntPtr Reserved;
            }


            /// <summary>
            /// contains the path for a device interface.
            /// This structure is used to return information about a device interface.
            /// </summary>
            public struct SP_DEVICE_INTERFACE_DETAIL_DATA
            {
                public Int32 cbSize;
                public string DevicePath;
            }
        } // WinApi

        #endregion // WinApi Library
    }
}
