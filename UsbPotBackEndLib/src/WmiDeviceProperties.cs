namespace UsbPotBackEndLib
{
    /// <summary>
    /// enumerated values for index of device properties result from
    /// the http://msdn2.microsoft.com/en-us/library/aa394353.aspx API
    /// </summary>
    public enum WmiDeviceProperties : int
    {
        /// <summary>
        /// Positions in a device property result; this order from Name to ClassGUID must match that
        /// array.
        /// </summary>
        Name = 0,
        Caption = 1,
        Description = 2,
        Manufacturer = 3,
        PNPDeviceID = 4,
        DeviceID = 5,
        ClassGUID = 6
    }
}
