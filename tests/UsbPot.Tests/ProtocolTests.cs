/*
 * Checks both ends' $PIPE line parsers, checksum and hex helpers on the same inputs: the front end
 * library aliased as Front and the back end library as Back. Each line a test builds is passed to
 * both, and both must agree.
 */
using System;
using Xunit;
using Front = UsbPotLib;
using Back = UsbPotBackEndLib;

namespace UsbPot.Tests
{
    /// <summary>
    /// The $PIPE line rules that both ends rest on: each line is checked against both libraries.
    /// </summary>
    public class ProtocolTests
    {
        // Appends "*CS" the way the senders do.
        static string Line(string body)
        {
            // The checksum goes after '*' as two uppercase hex digits.
            return body + "*" + Front.ProtocolProcessor.GenerateChecksum(body).ToString("X2");
        }

        [Fact]
        public void ValidLineIsParsedByBothEnds()
        {
            // Command 6 is WriteRDAC, and its payload is two hex bytes.
            string line = Line("$PIPE,R,7,6,bc02");
            // Both ends compute the same checksum for the same text.
            Assert.Equal(Back.ProtocolProcessor.GenerateChecksum(line), Front.ProtocolProcessor.GenerateChecksum(line));

            var front = new Front.ProtocolProcessor();
            Assert.True(front.Process(line));
            // Only the front end's parse is checked for the query type.
            Assert.Equal('R', front.PipeMessage.QueryType);
            Assert.Equal(7, front.PipeMessage.SeqNumber);
            Assert.Equal(Front.CmdCodeEnum.WriteRDAC, front.PipeMessage.CmdCode);
            Assert.Equal(new byte[] { 0xbc, 0x02 }, front.PipeMessage.Payload);

            var back = new Back.ProtocolProcessor();
            Assert.True(back.Process(line));
            Assert.Equal(7, back.PipeMessage.SeqNumber);
            Assert.Equal(Back.CmdCodeEnum.WriteRDAC, back.PipeMessage.CmdCode);
            Assert.Equal(new byte[] { 0xbc, 0x02 }, back.PipeMessage.Payload);
        }

        /// <summary>
        /// Each line fails a different checksum rule and must be rejected by both ends.
        /// </summary>
        [Theory]
        [InlineData("$PIPE,Q,1,1,00*FF")]        // wrong checksum
        [InlineData("short")]                     // short line, no '*': checksum 0 never matches
        [InlineData("$PIPE,Q,1,1,00*")]           // no checksum after '*'
        public void RejectedLinesLeaveTheMessageAlone(string line)
        {
            var front = new Front.ProtocolProcessor();
            var back = new Back.ProtocolProcessor();
            Assert.False(front.Process(line));
            Assert.False(back.Process(line));
            // A rejected line does not change the parsed message, so CmdCode still reads
            // GetComPortList.
            Assert.Equal(Front.CmdCodeEnum.GetComPortList, front.PipeMessage.CmdCode);
            Assert.Equal(Back.CmdCodeEnum.GetComPortList, back.PipeMessage.CmdCode);
        }

        /// <summary>
        /// A correct checksum alone is not enough: the line also needs the $PIPE tag and all five
        /// fields.
        /// </summary>
        [Fact]
        public void LineWithTooFewFieldsOrAnotherTagIsRejected()
        {
            // Checksums are right, but "$PIPE,Q,5" has no command or payload field and "$GPGGA"
            // is not a $PIPE line.
            foreach (string line in new[] { Line("$PIPE,Q,5"), Line("$GPGGA,Q,1,1,00") })
            {
                Assert.False(new Front.ProtocolProcessor().Process(line));
                Assert.False(new Back.ProtocolProcessor().Process(line));
            }
        }

        [Fact]
        public void HexHelpersOfBothEnds()
        {
            // Hex parsing accepts either case and takes two digits per byte.
            Assert.Equal(new byte[] { 0x0a, 0xff }, Front.HexHelper.HexStringToBytes("0aFF"));
            Assert.Equal(new byte[] { 0x0a, 0xff }, Back.HexHelper.HexStringToBytes("0aFF"));
            // An odd digit count gives null.
            Assert.Null(Front.HexHelper.HexStringToBytes("abc"));
            Assert.Null(Back.HexHelper.HexStringToBytes("abc"));
            // Output is lowercase with two digits per byte.
            Assert.Equal("0aff", Front.HexHelper.BytesToHexString(new byte[] { 10, 255 }));
            Assert.Equal("0aff", Back.HexHelper.BytesToHexString(new byte[] { 10, 255 }));
            Assert.Equal(string.Empty, Back.HexHelper.BytesToHexString(null));
            Assert.Equal(0x3ff, Back.HexHelper.HexStringToNumber("03FF"));
            // A "0x" prefix is not accepted and gives -1.
            Assert.Equal(-1, Back.HexHelper.HexStringToNumber("0x12"));
            Assert.Equal(-1, Front.HexHelper.HexStringToNumber("zz"));
        }
    }
}
