/*
 * Tests of the database wrappers. A SQLite file in the temp folder is opened through SQLiteDB and
 * used through its DataBase base class. The SQL Server control's connection string is parsed back
 * to check its fields. The database logger's rows are read back with plain queries.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Pelledor.CSharpCommon;
using Pelledor.CSharpCommon.Loggers;
using Xunit;

namespace Tests
{
    public class DataBaseTests
    {
        static SQLiteDB Open(string tables)
        {
            // Each call uses a fresh temporary file, so the row IDs in each test start at 1.
            SQLiteDB db = new SQLiteDB(Path.GetTempFileName(), "3");
            db.ExecCommand(tables);
            return db;
        }

        [Fact]
        public void SQLiteDatabaseStoresAndReturnsRows()
        {
            using (SQLiteDB sqlite = Open("CREATE TABLE Config (ID INTEGER PRIMARY KEY, Name TEXT)"))
            {
                // Through the base class, as the database feature holds it.
                DataBase db = sqlite;
                Assert.True(db.IsConnected());
                // ExeInsertCommand returns the new row's ID, 1 and then 2; @param0 takes the first
                // value after its DbType.
                Assert.Equal(1, db.ExeInsertCommand("INSERT INTO Config (Name) VALUES (@param0)", DbType.String, "first"));
                Assert.Equal(2, db.ExeInsertCommand("INSERT INTO Config (Name) VALUES (@param0)", DbType.String, "second"));

                DataTable rows = db.FetchTable("SELECT ID FROM Config WHERE Name = @param0", DbType.String, "second");
                // SQLite integers come back as Int64, so the expected value is 2L rather than 2.
                Assert.Equal(2L, rows.Rows[0]["ID"]);
                Assert.Equal(2, db.GetTableRowsCount("Config"));

                DataTable empty = db.CreateEmptyTable("Config");
                Assert.Equal(new[] { "ID", "Name" }, empty.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
                Assert.Empty(empty.Rows);
            }
        }

        [Fact]
        public void SqlServerControlKeepsATypedPasswordWhole()
        {
            // The semicolon and apostrophe in the password are special in a connection string, so
            // parsing the string back with SqlConnectionStringBuilder shows whether they were
            // quoted. Authentication index 1 is selected first, so the string carries the user
            // name and password checked here.
            using (SqlServerInstaceControl control = new SqlServerInstaceControl { ServerName = "server", UserName = "sa", Password = "pa;ss'word" })
            {
                ((ComboBox)control.Controls.Find("comboBoxAuthentication", true)[0]).SelectedIndex = 1;
                SqlConnectionStringBuilder read = new SqlConnectionStringBuilder(control.ConnectionString);
                Assert.Equal(new[] { "server", "sa", "pa;ss'word" }, new[] { read.DataSource, read.UserID, read.Password });
            }
        }

        [Fact]
        public void DatabaseLoggerKeysErrorRowsToTheirMessage()
        {
            using (SQLiteDB db = Open("CREATE TABLE LogsMessage (ID INTEGER PRIMARY KEY, Type INTEGER, Message TEXT, DateCreated DATETIME);" +
                "CREATE TABLE LogsErrors (LogMessageID INTEGER, Error TEXT, CallStack TEXT)"))
            {
                LoggerDB logger = new LoggerDB(db);
                logger.Write("started");
                logger.WriteError(new InvalidOperationException("outer", new Exception("inner")));

                // Type 1 marks the plain message and 3 the error; the error row's Message is the
                // outer exception's message.
                DataTable messages = db.FetchTable("SELECT ID, Type, Message FROM LogsMessage ORDER BY ID");
                Assert.Equal(new object[] { 1L, 1L, "started" }, messages.Rows[0].ItemArray);
                Assert.Equal(new object[] { 2L, 3L, "outer" }, messages.Rows[1].ItemArray);
                // The outer exception and its inner exception each get a LogsErrors row pointing
                // at message ID 2, outer first.
                DataTable errors = db.FetchTable("SELECT LogMessageID, Error FROM LogsErrors");
                Assert.Equal(new object[] { 2L, "outer" }, errors.Rows[0].ItemArray);
                Assert.Equal(new object[] { 2L, "inner" }, errors.Rows[1].ItemArray);
            }
        }
    }
}
