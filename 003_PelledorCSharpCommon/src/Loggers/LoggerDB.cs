using System;
using System.Data;


namespace Pelledor.CSharpCommon.Loggers
{
    public class LoggerDB : ILogger
    {
        private const string ERROR_COMMAND = "INSERT INTO LogsErrors (LogMessageID,Error, CallStack) VALUES ({0},@param0,@param1)";
        private const string LOG_COMMAND = "INSERT INTO LogsMessage (Type, Message, DateCreated) VALUES ({0},@param0,@param1)";
   
        private DataBase db;

        public LoggerDB(DataBase db)
        {
            this.db = db;
        }

        protected override void WriteImpl(string message)
        {
            if (message == null)
                return;

            // A 600-character message is stored as its first 499 characters; a 499-character one
            // is unchanged.
            if(message.Length >= 499)
                message = message.Substring(0, 499);

            string sql_cmd = string.Format(LOG_COMMAND, 1);

            this.db.ExeInsertCommand(sql_cmd,
                DbType.String, message,
                DbType.DateTime, DateTime.Now);
        }

        protected override void WriteWarningImpl(string message)
        {
            // A null message writes nothing, as in WriteImpl.
            if (message == null)
                return;

            if(message.Length >= 499)
                message = message.Substring(0, 499);

            string sql_cmd = string.Format(LOG_COMMAND, 2);

            this.db.ExeInsertCommand(sql_cmd,
                DbType.String, message,
                DbType.DateTime, DateTime.Now);
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        protected override void WriteErrorImpl(string message)
        {
            // A null message writes nothing, as in WriteImpl.
            if (message == null)
                return;

            if(message.Length >= 499)
                message = message.Substring(0, 499);

            string sql_cmd = string.Format(LOG_COMMAND, 3);

            this.db.ExeInsertCommand(sql_cmd,
                DbType.String, message,
                DbType.DateTime, DateTime.Now);
        }

        protected override void WriteErrorImpl(Exception ex)
        {
            string sql_cmd = string.Format(LOG_COMMAND, 3);

            string message = ex.Message;
            if (message != null && message.Length >= 499)
                message = message.Substring(0, 499);

            // The returned identity is the key that every LogsErrors row for this exception and
            // its inner ones refers to.
            int identity = this.db.ExeInsertCommand(                                     
                                    sql_cmd,
                                    DbType.String,
                                    message,
                                    DbType.DateTime,
                                    DateTime.Now);

            WriteError(ex, identity);
        }

        private void WriteError(Exception ex, int identity)
        {
            String msg = ex.Message;
            String callstack = ex.StackTrace;

            // Null text becomes empty, so the length checks and parameters never see null; an
            // outer exception with two inner ones writes three rows, all with the same identity.
            if (msg == null) msg = "";
            if (callstack == null) callstack = "";

            string safe_msg = msg.Length > 499 ? msg.Substring(0, 499) : msg;
            string safe_callstack = callstack.Length > 499 ? callstack.Substring(0, 499) : callstack;

            string sql_cmd = string.Format(ERROR_COMMAND, identity);

            this.db.ExecCommand(sql_cmd,
                DbType.String, safe_msg,
                DbType.String, safe_callstack);

            // write inner exception 
            if (ex.InnerException != null)
                this.WriteError(ex.InnerException, identity);
        }        
    }
}
