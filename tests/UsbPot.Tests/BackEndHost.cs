/*
 * Runs the back end as a child process over its own pipe and keeps every line it sends, so a test
 * can send checksummed queries and pick out the reply by sequence number. The constructor blocks
 * until the back end connects, all lines stay stored for the host's lifetime, and Dispose closes
 * the pipe before giving the process 100 ms to exit and killing it otherwise.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UsbPotLib;

namespace UsbPot.Tests
{
    /// <summary>
    /// Plays the front end's part for the real back end process: listens on a pipe with
    /// UsbPotLib.PipeServer, starts "UsbPotBackEnd.exe PIPENAME 42" from the build folder and
    /// sends $PIPE queries, as MainViewModel does.
    /// </summary>
    sealed class BackEndHost : IDisposable
    {
        public readonly PipeServer Server;
        public readonly Process Process;
        private readonly List<string> lines = new List<string>();
        private int seq = 0;

        public BackEndHost()
        {
            // A fresh GUID gives each host its own pipe name.
            string pipeName = Guid.NewGuid().ToString();
            Server = new PipeServer(pipeName);
            // Locked because Reply walks this list while the server adds to it.
            Server.LineReceived += (s, e) => { lock (lines) lines.Add(e.Line); };
            Server.PipeListenAsync();
            ProcessStartInfo info = new ProcessStartInfo("mono", "UsbPotBackEnd.exe " + pipeName + " 42");
            info.WorkingDirectory = Harness.BuildDir;
            info.UseShellExecute = false;
            Process = Process.Start(info);
            Harness.WaitFor(() => Server.IsConnected, 20000, "the back end to connect");
        }

        public static string Line(string body)
        {
            // The checksum is written as two uppercase hex digits, so a checksum of 10 ends the
            // line in "*0A\r\n".
            return body + "*" + ProtocolProcessor.GenerateChecksum(body).ToString("X2") + "\r\n";
        }

        public int NextSeq()
        {
            return ++seq;
        }

        public void Send(string text)
        {
            Server.PipeWriteAsync(text, false);
        }

        /// <summary>Sends one query and waits for the reply with its sequence number.</summary>
        public PipeMessage Query(CmdCodeEnum cmd, string payloadHex)
        {
            int s = NextSeq();
            Send(Line("$PIPE,Q," + s + "," + (int)cmd + "," + payloadHex));
            return Reply(s, 5000);
        }

        /// <summary>The 'R' line for sequence number s, or null after timeoutMs.</summary>
        public PipeMessage Reply(int s, int timeoutMs)
        {
            PipeMessage reply = null;
            Harness.Until(() =>
            {
                lock (lines)
                {
                    foreach (string line in lines)
                    {
                        ProtocolProcessor p = new ProtocolProcessor();
                        // Every stored line is parsed again on each poll; when several 'R' lines
                        // carry s, the last one wins.
                        if (p.Process(line) && p.PipeMessage.QueryType == 'R' && p.PipeMessage.SeqNumber == s)
                            reply = p.PipeMessage;
                    }
                }
                return reply != null;
            }, timeoutMs);
            return reply;
        }

        public static int Value16(PipeMessage m)
        {
            // Little-endian: payload bytes 0x34, 0x12 give 0x1234.
            return m.Payload[0] + m.Payload[1] * 256;
        }

        public static string Text(PipeMessage m)
        {
            return m.Payload == null ? "" : System.Text.Encoding.ASCII.GetString(m.Payload);
        }

        public void Dispose()
        {
            Server.PipeTeardown();
            if (!Process.WaitForExit(100))
                Process.Kill();
            Process.Dispose();
        }
    }
}
