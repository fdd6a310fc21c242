/*
 * Abstract logger that filters messages by VerbosityLevel and can prefix a timestamp before
 * handing them to the subclass's Impl methods. Plain messages pass when the level is Info or lower
 * and warnings when it is Warning or lower; errors always pass. Filtering relies on the numeric
 * order of the LogVerbosityLevel values.
 */
using System;

namespace Pelledor.CSharpCommon.Loggers
{
    /// <summary>
    /// This class do not use singleton to allow creating multiple/different logger objects.
    /// </summary>
    public abstract class ILogger : IDisposable
    {
        public bool TimeStampAttached { get; set; }
        public String TimeStamp 
        {
            get 
            {
                // The prefix is the short date, a space, the long time and ": ", each in the
                // current culture's format.
                return DateTime.Now.ToShortDateString() 
                        + " " 
                        + DateTime.Now.ToLongTimeString() 
                        + ": ";
            }
        }

        /// <summary>
        /// Starts at Info, so both plain messages and warnings are written.
        /// </summary>
        protected ILogger()
            : this(LogVerbosityLevel.Info)
        {
            this.TimeStampAttached = false;
        }

        protected ILogger(LogVerbosityLevel logMode)
        {
            this.VerbosityLevel = logMode;
        }

        public void Write(String message)
        {
            if (this.TimeStampAttached) message = TimeStamp + message;
            // default info level
            if (this.VerbosityLevel <= LogVerbosityLevel.Info)
                this.WriteImpl(message);
        }

        public void WriteWarning(String message)
        {
            if (this.TimeStampAttached) message = TimeStamp + message;
            if (this.VerbosityLevel <= LogVerbosityLevel.Warning)
                this.WriteWarningImpl(message);
        }

        public void WriteError(String message)
        {
            if (this.TimeStampAttached) message = TimeStamp + message;
            this.WriteErrorImpl(message);
        }

        public void WriteError(Exception ex)
        {
            // With a timestamp, the exception is concatenated into a string, so the string
            // overload of WriteErrorImpl runs instead of the Exception one.
            if (this.TimeStampAttached) this.WriteErrorImpl(TimeStamp + ex);
            else this.WriteErrorImpl(ex);
        }

        public LogVerbosityLevel VerbosityLevel { get; set; }

        protected abstract void WriteImpl(String message);
        protected abstract void WriteWarningImpl(String message);
        protected abstract void WriteErrorImpl(String message);
        protected abstract void WriteErrorImpl(Exception ex);

        public virtual void Dispose()
        {
            
        }
    }
}
