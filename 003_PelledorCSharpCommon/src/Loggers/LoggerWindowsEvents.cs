using System;
using Pelledor.CSharpCommon.Loggers;

namespace Pelledor.CSharpCommon.Loggers
{
    /// <summary>
    /// This is an logger to the windows eventLog with 3 section: Warnings, Error and Information
    /// </summary>
    public class LoggerWindowsEvents : ILogger
    {
        string eventLogSection;

        /// <summary>
        /// Open a new log by section
        /// </summary>
        /// <param name="eventLogSection"></param>
        public LoggerWindowsEvents(string eventLogSection)
        {
            // The section name is used both as the event source and, with an "s" suffix, as the
            // log name when the source is created.
            this.eventLogSection = eventLogSection;

            // Creating an event source needs administrative rights; when the source already exists
            // no check beyond this lookup is made.
            if (!System.Diagnostics.EventLog.SourceExists(eventLogSection))
                System.Diagnostics.EventLog.CreateEventSource(eventLogSection, eventLogSection + "s");
        }

        protected override void WriteImpl(string message)
        {
            // Information entries always carry event id 11; warnings and errors use 0.
            System.Diagnostics.EventLog.WriteEntry(eventLogSection, message, System.Diagnostics.EventLogEntryType.Information, 11);
        }

        protected override void WriteWarningImpl(string message)
        {
            System.Diagnostics.EventLog.WriteEntry(eventLogSection, message, System.Diagnostics.EventLogEntryType.Warning, 0);
        }

        protected override void WriteErrorImpl(string message)
        {
            System.Diagnostics.EventLog.WriteEntry(eventLogSection, message, System.Diagnostics.EventLogEntryType.Error, 0);
        }

        public static void RemoveEntery(string Source)
        {
            // Deletes the whole event log the logger made for this source (its name plus "s"),
            // not only one entry.
            System.Diagnostics.EventLog.Delete(Source + "s");
        }

        protected override void WriteErrorImpl(Exception ex)
        {
            // The entry holds only the message and stack trace of the outer exception; inner
            // exceptions are not written.
            System.Diagnostics.EventLog.WriteEntry(eventLogSection, "Cougth exception. Message: " + ex.Message + " at \n" + ex.StackTrace, System.Diagnostics.EventLogEntryType.Error);
        }
    }
}
