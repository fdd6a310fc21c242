/*
 * Implements the DataBase operations for SQLite through the SQLiteFactory provider. The
 * constructors build a connection string and open the connection at once, and the other methods
 * run commands on that one open connection. Table names are put into single-quoted SQL after their
 * quotes are doubled, while row values go in as @paramN parameters. All bulk inserts end in
 * InsertRows, which turns each row into one parameterized INSERT inside a transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using System.Linq;

namespace Pelledor.CSharpCommon
{
    public sealed class SQLiteDB : DataBase
    {
        private const string CONNECTION_STRING = "Data Source={0};Version={1};";
        private const string CONNECTION_STRING_WITH_PASS = "Data Source={0};Version={1};Password={2};";
        private const string GET_TABLE_SIZE_QUERY_FORMAT = "SELECT COUNT(*) FROM '{0}'";
        private const string INSERT_ROW_FORMAT = "INSERT INTO '{0}' VALUES ({1})";
        /// <summary>
        /// The file BulkInsert(string) reads, as SqlServerDB's BULK INSERT does: one row a line,
        /// fields split by commas.
        /// </summary>
        private const string BULK_INSERT_FILE = "DayPurchaseCount";

        public SQLiteDB(string source, string version, string password) : this(string.Format(CONNECTION_STRING_WITH_PASS, source, version, password))
        { }
        public SQLiteDB(string source, string version) : this(string.Format(CONNECTION_STRING, source, version))
        { }
        /// <summary>
        /// The connection is opened here, so a bad source or password makes the constructor itself
        /// fail.
        /// </summary>
        public SQLiteDB(string connectionString) : base(SQLiteFactory.Instance)
        {
            cn = dbProviderFactory.CreateConnection();
            cn.ConnectionString = connectionString;
            cn.Open();
        }

        private static string EscapeName(string name)
        {
            // Doubling quotes keeps a name inside the quoted literal: O'Brien becomes 'O''Brien'.
            return name == null ? null : name.Replace("'", "''");
        }

        public override int DropTable(string tableName)
        {
            string query = string.Format(" DROP TABLE IF EXISTS '{0}'", EscapeName(tableName));
            return ExecCommand(query);

        }
        public override int GetTableRowsCount(string tableName)
        {
            int size = 0;
            var dataReader = CreateDataReader(string.Format(GET_TABLE_SIZE_QUERY_FORMAT, EscapeName(tableName)));

            // An empty result leaves the count at 0.
            if (dataReader.Read())
                size = dataReader.GetInt32(0);

            dataReader.Close();
            return size;
        }
        public override string[] GetTableColumnsNames(string tableName)
        {
            // The restriction array filters on table name only, leaving catalog and schema null.
            DataTable columns = cn.GetSchema("Columns", new[] { null, null, tableName });

            List<string> column_names = columns.Rows.Cast<DataRow>().Select(test => test["column_name"].ToString()).ToList();

            return column_names.ToArray();
        }

        public override void BulkInsert(string tablename)
        {
            // Blank lines are skipped and the rest are split on every comma with no quote
            // handling, so "1,Rome,5" becomes three string values.
            InsertRows(tablename, File.ReadAllLines(BULK_INSERT_FILE).Where(line => line.Length > 0).Select(line => line.Split(',')));
        }
        public override void BulkInsert(string tablename, DataTable table)
        {
            InsertRows(tablename, table.Rows.Cast<DataRow>().Select(row => row.ItemArray));
        }
        public override void BulkInsert(string tablename, DataRow[] table)
        {
            InsertRows(tablename, table.Select(row => row.ItemArray));
        }

        /// <summary>
        /// Inserts each row's values, by column order, as parameters of one INSERT, all in one
        /// transaction; a failing row rolls back every row.
        /// </summary>
        private void InsertRows(string tablename, IEnumerable<object[]> rows)
        {
            using (DbTransaction transaction = BeginTransaction())
            {
                foreach (object[] values in rows)
                {
                    DbCommand command = dbProviderFactory.CreateCommand();
                    command.Connection = cn;
                    command.Transaction = transaction;
                    // A row of three values gives INSERT INTO 'name' VALUES
                    // (@param0,@param1,@param2).
                    command.CommandText = string.Format(INSERT_ROW_FORMAT, EscapeName(tablename),
                        string.Join(",", values.Select((value, i) => "@param" + i)));
                    for (int i = 0; i < values.Length; i++)
                    {
                        DbParameter parameter = createParameter();
                        parameter.ParameterName = "@param" + i;
                        parameter.Value = values[i];
                        command.Parameters.Add(parameter);
                    }
                    command.ExecuteNonQuery();
                }
                EndTransaction(transaction);
            }
        }

        #region COMMANDS
        /// <summary>
        /// True when the schema lists a table of that name.
        /// </summary>
        public bool DoesTableExist(string tableName)
        {
            DataTable tables = cn.GetSchema("Tables", new[] { null, null, tableName });

            return (tables.Rows.Count > 0);


        }
        public override int ExeInsertCommand(string commandText, params object[] parameters)
        {
            DbDataAdapter dataAdapter = dbProviderFactory.CreateDataAdapter();

            DbCommand command = dbProviderFactory.CreateCommand();
            // parameters holds pairs of DbType then value: (DbType.String, "x", DbType.Int32, 5)
            // gives @param0 = "x" and @param1 = 5, since i / 2 turns 0 and 2 into 0 and 1. An odd
            // count throws IndexOutOfRangeException on parameters[i + 1].
            for (int i = 0; i < parameters.Length; i = i + 2)
            {
                DbParameter parameter = dbProviderFactory.CreateParameter();
                parameter.DbType = (DbType)parameters[i];
                parameter.ParameterName = "@param" + i / 2;
                parameter.Value = parameters[i + 1];
                command.Parameters.Add(parameter);
            }
            command.Connection = cn;
            // A CommandTimeout of 0 means the command never times out.
            command.CommandTimeout = 0;
            // SQLite has no @@identity, which the base appends: last_insert_rowid() gives the new
            // row's id instead.
            command.CommandText = commandText + "; select last_insert_rowid()";
            command.CommandType = CommandType.Text;
            dataAdapter.InsertCommand = command;

            using (command)
            using (DbDataReader dr = command.ExecuteReader())
            {
                // -1 is returned when the query yields no row.
                int res = -1;
                if (dr.HasRows)
                {
                    if (dr.Read())
                    {
                        // The id is read as a decimal and cast to int, which throws
                        // OverflowException for ids above int.MaxValue.
                        res = (int)dr.GetDecimal(0);
                    }

                }

                dr.Close();
                return res;
            }
        }
        #endregion


    }
}
