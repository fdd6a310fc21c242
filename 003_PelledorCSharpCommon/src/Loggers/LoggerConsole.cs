/*
 * Logs messages by writing prefixed lines to the console through Console.WriteLine. When asked,
 * the constructor first allocates a console for the process and redirects Console.Out to it;
 * otherwise the logger writes to whatever Console.Out already is.
 */
using Microsoft.Win32.SafeHandles;
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Pelledor.CSharpCommon.Loggers
{
    public class LoggerConsole : ILogger
    {

        [DllImport("kernel32.dll",
  EntryPoint = "GetStdHandle",
  SetLastError = true,
  CharSet = CharSet.Auto,
  CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr GetStdHandle(int nStdHandle);

        [DllImport("kernel32.dll",
        EntryPoint = "AllocConsole",
        SetLastError = true,
        CharSet = CharSet.Auto,
        CallingConvention = CallingConvention.StdCall)]
        private static extern int AllocConsole();

        private const int STD_OUTPUT_HANDLE = -11;
        private const int MY_CODE_PAGE = 437;
        public LoggerConsole(bool allocateConsole)
        {
            if (allocateConsole)
            {
                AllocConsole();

                IntPtr stdHandle = GetStdHandle(STD_OUTPUT_HANDLE);

                // Console.Out is replaced by a writer over the new console's standard output
                // handle, with AutoFlush on so that each line appears as soon as it is written.
                SafeFileHandle safeFileHandle = new SafeFileHandle(stdHandle, true);
                System.IO.FileStream fileStream = new System.IO.FileStream(safeFileHandle, System.IO.FileAccess.Write);
                Encoding encoding = System.Text.Encoding.GetEncoding(MY_CODE_PAGE);

                System.IO.StreamWriter standardOutput = new System.IO.StreamWriter(fileStream, encoding) { AutoFlush = true };
                Console.SetOut(standardOutput);

                // TimeStampAttached is set only on this path, not when no console is allocated.
                TimeStampAttached = true;
            }
        }

        protected override void WriteImpl(string message)
        {
            Console.WriteLine("INFO: " + message);
        }

        protected override void WriteWarningImpl(string message)
        {
            Console.WriteLine("Warning: " + message);
        }

        protected override void WriteErrorImpl(string message)
        {
            Console.WriteLine("ERROR: " + message);
        }

        protected override void WriteErrorImpl(Exception ex)
        {
            Console.WriteLine("Cougth exception. Message: " + ex.Message + " at \n" + ex.StackTrace);
        }

        /// <summary>
        /// Nothing is released here: the writer stays installed as Console.Out.
        /// </summary>
        public override void Dispose()
        {
            return;
        }
    }
}
