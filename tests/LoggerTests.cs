/*
 * Checks that one write through the application-wide logger list reaches each logger, filtered by
 * that logger's own verbosity: the file takes all three levels, the console only the warning and
 * the error.
 */
using System;
using System.IO;
using System.Linq;
using Pelledor.CSharpCommon.Loggers;
using Xunit;

namespace Tests
{
    public class LoggerTests
    {
        [Fact]
        public void ApplicationLoggersWriteToEachLoggerAtItsLevel()
        {
            string file = Path.GetTempFileName();
            TextWriter console = Console.Out;
            StringWriter consoleText = new StringWriter();
            // Console output is redirected before the console logger is made and restored in
            // finally, so output from later tests is not captured.
            Console.SetOut(consoleText);
            try
            {
                // Both stay in the application's loggers, which has no remove.
                ApplicationLoggers.Instance.Add(new LoggerFile(file) { TimeStampAttached = false });
                ApplicationLoggers.Instance.Add(new LoggerConsole(false) { VerbosityLevel = LogVerbosityLevel.Warning });
                ApplicationLoggers.Instance.Write("info");
                ApplicationLoggers.Instance.WriteWarning("warning");
                ApplicationLoggers.Instance.WriteError("error");
            }
            finally { Console.SetOut(console); }

            string[] lines;
            // FileShare.ReadWrite is used because the file logger stays registered and may still
            // hold the file open.
            using (StreamReader reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                lines = reader.ReadToEnd().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(new[] { "info", "Warning: warning", "Error: error" }, lines);
            // The console writes the error prefix as ERROR:, while the file writes it as Error:.
            Assert.Equal(new[] { "Warning: warning", "ERROR: error" },
                consoleText.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
        }
    }
}
