/*
 * Event payloads: a log message for TextInfo and one received line for LineReceived.
 */
using System;


namespace UsbPotBackEndLib
{
    public class TextInfoEventArgs : EventArgs
    {
        public String Text;
    }

    public class LineReceivedEventArgs : EventArgs
    {
        public String Line;
    }
}
