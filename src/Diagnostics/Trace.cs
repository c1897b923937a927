/*
 * Sends trace text to a local Windows mailslot for another process to display. The static
 * constructor opens the slot once and stores the handle that every later call checks, so if
 * opening failed all writes do nothing. Write sends the fixed header and then the text as two
 * packets. SendMessage packs each one into a fixed-size structure of process id, operation code,
 * length and UTF-16 text, and writes it under a lock.
 */
using System;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Threading;

namespace CALBETO.Visual.Components.Util.Diagnostics
{
    public static class Trace
    {
        /// <summary>
        /// Static field initializers run before this body, so MailSlotServer is already set when
        /// CreateFile uses it; the outcome is reported only to the standard trace listeners.
        /// </summary>
        static Trace()
        {
            Handler = External.CreateFile(MailSlotServer, FileAccess.Write, FileShare.ReadWrite, 0, FileMode.OpenOrCreate, FileAttributes.Normal, IntPtr.Zero);
            if (Handler.ToInt32() > 0)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("Connected to mailslot server: {0}", MailSlotServer));
            }
            else
            {
                System.Diagnostics.Trace.WriteLine(string.Format("Cannot connect to mailslot server: {0}", MailSlotServer));
            }
        }

        public static void Write(string message)
        {
            if (Handler.ToInt32() <= 0) return;
            // Null or empty text sends nothing, not even the header.
            if (!string.IsNullOrEmpty(message))
            {
                if (!string.IsNullOrEmpty(MessageHeader))
                {
                    SendMessage(MessageHeader, EOperationCode.Header);
                }
                SendMessage(message, EOperationCode.Output);
            }
        }

        public static void WriteLine(string message)
        {
            Trace.Write(message + Environment.NewLine);
        }

        private enum EOperationCode : uint
        {
            Clear = 0x00,
            SaveAs = 0x01,
            Header = 0x02,
            NewLine = 0x03,
            RTFMode = 0x04,
            Pause = 0x05,
            Output = 0x06,
            Unicode = 0x80000000
        }

        /// <summary>
        /// Marshals as 12 bytes of header fields followed by a fixed 2048-byte text area, 2060
        /// bytes in all.
        /// </summary>
        [StructLayout(LayoutKind.Sequential,CharSet=CharSet.Unicode)]
        private struct IOBuffer
        {
            public uint ProcessId;
            public EOperationCode OpCode;
            public uint Length;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = BufferLength)]
            // 2048 bytes
            public byte[] Buffer;
        }

        private static bool SendMessage(string message, EOperationCode opCode)
        {
            if (Handler.ToInt32() <= 0)
                return false;
            lock(Mutex)
            {
                message = message.Replace(Environment.NewLine, "\n");
                // UTF-16 takes two bytes per character, so at most 1023 characters fit and the
                // zeroed buffer keeps a terminator after them; a 1500-character message keeps only
                // its first 1023.
                if (message.Length >= BufferLength / 2)
                    message = message.Substring(0, BufferLength / 2 - 1);
                IOBuffer buffer;
                buffer.ProcessId = (uint)System.Diagnostics.Process.GetCurrentProcess().Id;
                buffer.OpCode = opCode | EOperationCode.Unicode;
                buffer.Length = (uint)message.Length + 1;
                buffer.Buffer = new byte[BufferLength];

                byte[] bytes = Encoding.Unicode.GetBytes(message);
                Array.Copy(bytes, buffer.Buffer, bytes.Length);
                IntPtr currentIOBuffer = Marshal.AllocHGlobal(Marshal.SizeOf(buffer));
                Marshal.StructureToPtr(buffer, currentIOBuffer, false);

                uint dwWritten = 0;
                NativeOverlapped overlapped = new NativeOverlapped();
                // Only the header and the used text are written, 12 bytes plus two per counted
                // character: "abc" gives Length 4 and 20 bytes, and the longest message fills all
                // 2060.
                bool ret = External.WriteFile(Handler, currentIOBuffer, (uint)12 + buffer.Length * 2, ref dwWritten, ref overlapped);
                if (!ret)
                {
                    System.Diagnostics.Trace.WriteLine(string.Format("Cannot send message to mailslot server: {0}", MailSlotServer));
                }
                // Freed whether or not the write succeeded.
                Marshal.FreeHGlobal(currentIOBuffer);
                return ret;
            }
        }

        private const int BufferLength = 2048;
        private static readonly string MailSlotServer = "\\\\.\\mailslot\\CALBETO Debug Receiver";
        private static readonly string MessageHeader = "[CALBETO.Visual.Components.Util] ";
        private static IntPtr Handler;
        private static Object Mutex = new Object();    
    }
}
