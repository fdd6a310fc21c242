/*
 * Appends log lines to a file, flushing each one at once, and starts a new file whenever the
 * estimated size would pass a megabyte limit. Error, warning and exception messages get a prefix,
 * and all writes go through one lock.
 */
using System;
using System.IO;

namespace Pelledor.CSharpCommon.Loggers
{
    public class LoggerFile : ILogger
    {
        #region Attributes
        private TextWriter logFile;
        private StreamWriter streamWriter;
        private string fileName;
        private string fileExtension;
        private bool concatTimestamp;
        private double maxFileSizeMB;
        #endregion

        /// <summary>
        /// These overloads default the limit to 30 MB; the first leaves out both the extension and
        /// the timestamp, while the second turns the timestamp on.
        /// </summary>
        public LoggerFile(string filename) : this(filename, string.Empty, false, 30) { }
        public LoggerFile(string filename, string file_extension) : this(filename, file_extension, true, 30) { }
        public LoggerFile(string filename, string file_extension, bool concat_time_stamp) : this(filename, file_extension, concat_time_stamp, 30) { }

        object writeLock = new Object();
        public LoggerFile(string filename, string file_extension, bool concat_time_stamp, double max_file_size_MB)
        {
            this.concatTimestamp = concat_time_stamp;
            fileName = filename;
            fileExtension = string.IsNullOrEmpty(file_extension) ? string.Empty : "." + file_extension;
            TimeStampAttached = true;
            maxFileSizeMB = max_file_size_MB;

            logFile = NewStreamWriter();
        }
        private TextWriter NewStreamWriter()
        {
            string fname = fileName + fileExtension;

            // With a timestamp, the name "app" and extension "log" give
            // app-yyyy-MM-dd_HH-mm-ss.log filled with the current time. Without one, every new
            // file reuses the same name, and StreamWriter(string) overwrites an existing file.
            if (concatTimestamp)
                fname = string.Format(fileName + "-{0:yyyy-MM-dd_HH-mm-ss}" + fileExtension, DateTime.Now);

            if (streamWriter != null)
                streamWriter.Close();

            streamWriter = new StreamWriter(fname);

            return TextWriter.Synchronized(streamWriter);
        }


        private void WriteToFile(string message)
        {
            lock (writeLock)
            {
                // The size is estimated as the file length plus the message's character count.
                // With the 30 MB default, a new file starts once that sum exceeds 31,457,280, and
                // the message then goes into the new file.
                double bytes = streamWriter.BaseStream.Length + message.Length;
                double newMB = bytes / 1048576.0;
                if (newMB > maxFileSizeMB)
                    logFile = NewStreamWriter();
                logFile.WriteLine(message);
                // Flushing keeps BaseStream.Length current for the next size check.
                logFile.Flush();

            }
        }

        protected override void WriteImpl(string message)
        {

            WriteToFile(message);
        }

        protected override void WriteErrorImpl(string message)
        {
            message = "Error: " + message;


            WriteToFile(message);
        }
        protected override void WriteWarningImpl(string message)
        {
            message = "Warning: " + message;
            WriteToFile(message);
        }

        public override void Dispose()
        {
            logFile.Close();
        }

        protected override void WriteErrorImpl(Exception ex)
        {
            string message = "Cougth exception. Message: " + ex.Message + " at \n" + ex.StackTrace;

            WriteToFile(message);
        }
    }
}
