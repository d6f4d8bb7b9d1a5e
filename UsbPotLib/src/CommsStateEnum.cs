/*
 * Named states for a communications sequence, each given an implicit int value counting up from
 * zero in declaration order, so inserting or reordering members shifts every later value.
 */
namespace UsbPotLib
{
    public enum CommsStateEnum
    {
        Stop,
        Start,
        StartPipe,
        CreateBackEnd,
        PipeWaitForConnection,
        SerialClosed,
        SerialOpenInit0,
        SerialOpenInit1,
        SerialOpen,
        SerialOpenReadSettings0,
        SerialOpenReadSettings1,
        SerialOpenReadSettings2,
        SerialOpenReadSettings3,
        SerialOpenReadSettings4,
        SerialOpenWriteNameSettings0,
        SerialOpenWriteNameSettings1,
        SerialOpenWriteMemorySettings0,
        SerialOpenWriteMemorySettings1,
        DestroyBackEnd,
        StopPipe,
        Wait0, 
        Wait1, 
        Wait2, 
        Wait3,
    }
}
