/*
 * Wraps one ADO.NET provider factory and one connection, which a subclass assigns through the
 * protected cn setter, and builds every command, parameter, adapter and command builder from that
 * factory. Each command is bound to cn with CommandTimeout 0, which ADO.NET treats as no time
 * limit. Query parameters arrive as one flat params array of alternating DbType and value pairs.
 * Most failures are logged through ApplicationLoggers and rethrown, but IsConnected, GetFirstRow,
 * the paged FetchTable and ExeDeleteCommand report failure through their return value instead.
 * Provider-specific work such as bulk insert, dropping tables, counting rows and listing columns
 * is left abstract.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Pelledor.CSharpCommon.Loggers;

namespace Pelledor.CSharpCommon
{
    public abstract class DataBase : IDisposable
    {
       
        /// <summary>
        /// Stays null until a constructor sets it, and every command, parameter and adapter below
        /// is created from it.
        /// </summary>
        protected DbProviderFactory dbProviderFactory = null;
        /// <summary>
        /// Never assigned in this class, so a subclass must open or assign a connection before any
        /// command method is called.
        /// </summary>
        private DbConnection _cn;
        public DbConnection cn
        {
            get { return _cn; }
            protected set { _cn = value; }
        }

        protected DataBase(DbProviderFactory dbProviderFactory)
            : base()
        {
            this.dbProviderFactory = dbProviderFactory;
        }

        protected DataBase(string registeredProviderFactory)
            : base()
        {
            // The argument is the invariant name of a provider registered with
            // DbProviderFactories, and the lookup fails if no provider is registered under that
            // name.
            dbProviderFactory = System.Data.Common.DbProviderFactories.GetFactory(registeredProviderFactory);
        }

        ~DataBase() {
        }


        /// <summary>
        /// A null cn makes cn.State throw, and that exception is caught and logged, so a missing
        /// connection also yields false.
        /// </summary>
        public virtual bool IsConnected()
        {
            try
            {
                if (cn.State != ConnectionState.Open) return false;

                // The scalar is converted to int, so SQLite's long 1 counts too. A result that does
                // not convert throws here and is reported as not connected.
                int n = Convert.ToInt32(ExecScalarCommand("SELECT 1"));
                return (n == 1);
            }
            catch (Exception ex)
            {
                ApplicationLoggers.Instance.WriteError("DataBase IsConnected failed: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// No transaction is attached, and the caller adds parameters and executes the returned
        /// command.
        /// </summary>
        public System.Data.Common.DbCommand CreateStoredProcedure(string name)
        {
            System.Data.Common.DbCommand cmd = dbProviderFactory.CreateCommand();
            cmd.Connection = cn;
            cmd.CommandTimeout = 0;
            cmd.CommandText = name;
            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            return cmd;

        }

        /// <summary>
        /// Lets subclasses build parameters of the same provider type as the commands.
        /// </summary>
        protected System.Data.Common.DbParameter createParameter()
        {

            return dbProviderFactory.CreateParameter();

        }

        /// <summary>
        /// The returned transaction only covers commands it is passed to, for example through the
        /// transaction overload of ExecCommand, and EndTransaction commits it.
        /// </summary>
        public System.Data.Common.DbTransaction BeginTransaction()
        {
            try
            {
                return cn.BeginTransaction();
            }
            catch (System.Exception exc)
            {
                ApplicationLoggers.Instance.WriteError("DataBase BeginTransaction failed: " + exc.Message);
                throw exc;
            }
        }

        /// <summary>
        /// Returns true on success and throws on failure, so it never returns false; a failed
        /// commit is not rolled back here.
        /// </summary>
        public bool EndTransaction(System.Data.Common.DbTransaction transaction)
        {
            try
            {
                transaction.Commit();
                return true;
            }
            catch (System.Exception exc)
            {
                ApplicationLoggers.Instance.WriteError("DataBase EndTransaction failed: " + exc.Message);

                throw exc;
            }
        }

        public abstract void BulkInsert(string tablename);
        public abstract void BulkInsert(string tablename, DataTable table);
        public abstract void BulkInsert(string tablename, DataRow[] table);

        /// <summary>
        /// If execution fails, the given transaction is rolled back before the error is rethrown,
        /// so the caller must not commit it afterwards.
        /// </summary>
        public int ExecCommand(System.Data.Common.DbTransaction transaction, string commandText, params object[] parameters)
        {
            System.Data.Common.DbCommand cmd = dbProviderFactory.CreateCommand();

            if (transaction != null) cmd.Transaction = transaction;
            // Pairs are read two at a time: {DbType.Int32, 5, DbType.String, "x"} gives param0 = 5
            // and param1 = "x". An odd-length array throws on the last pair before the try block,
            // so nothing is rolled back or logged.
            for (int i = 0; i < parameters.Length; i += 2)
            {
                System.Data.Common.DbParameter p = dbProviderFactory.CreateParameter();
                p.DbType = (System.Data.DbType)parameters[i];
                p.ParameterName = "param" + i / 2;
                p.Value = parameters[i + 1];
                cmd.Parameters.Add(p);
            }

            cmd.Connection = cn;
            cmd.CommandText = commandText;
            cmd.CommandTimeout = 0;

            try
            {
                return cmd.ExecuteNonQuery();
            }
            catch (System.Exception exc)
            {
                if (transaction != null) transaction.Rollback();
                ApplicationLoggers.Instance.WriteError(commandText + "-----" + exc.Message);
                throw exc;
            }


        }

        /// <summary>
        /// Runs outside any transaction; affected-row count comes from ExecuteNonQuery.
        /// </summary>
        public int ExecCommand(string commandText, params object[] parameters)
        {
            return ExecCommand(null, commandText, parameters);
        }

        /// <summary>
        /// Returns the first column of the first row. Parameters are named param0, param1, without
        /// the @ prefix that CreateDataAdapter uses.
        /// </summary>
        public object ExecScalarCommand(string commandText, params object[] parameters)
        {
            try
            {
                System.Data.Common.DbCommand cmd = dbProviderFactory.CreateCommand();


                for (int i = 0; i < parameters.Length; i += 2)
                {

                    System.Data.Common.DbParameter p = dbProviderFactory.CreateParameter();
                    p.DbType = (System.Data.DbType)parameters[i];
                    p.ParameterName = "param" + i / 2;
                    p.Value = parameters[i + 1];
                    cmd.Parameters.Add(p);
                }

                cmd.Connection = cn;

                cmd.CommandText = commandText;
                cmd.CommandTimeout = 0;

                return cmd.ExecuteScalar();
            }
            catch (System.Exception exc)
            {
                ApplicationLoggers.Instance.WriteError(commandText + "-----" + exc.Message);
                throw exc;
            }
        }

        /// <summary>
        /// FillSchema reads column definitions and keys without fetching rows, so the table comes
        /// back with columns and zero rows.
        /// </summary>
        public DataTable CreateEmptyTable(string tableName)
        {
            // The provider's own identifier quoting keeps the name a single table name.
            System.Data.Common.DbDataAdapter da = CreateDataAdapter("SELECT * FROM " + dbProviderFactory.CreateCommandBuilder().QuoteIdentifier(tableName));
            DataTable dataTable = new DataTable();
            da.FillSchema(dataTable, SchemaType.Source);
            return dataTable;
        }

        public abstract int DropTable(string tableName);

        /// <summary>
        /// Uses the SQL Server functions IDENT_CURRENT and IDENT_INCR, so their sum is the next
        /// identity value the table would assign: current 41 with increment 1 gives 42.
        /// </summary>
        public int GetIdentity(string tableName)
        {
            var id = 0;

            // Doubling single quotes keeps the name inside the string literal; a null name becomes
            // an empty string.
            var safeName = (tableName ?? string.Empty).Replace("'", "''");
            var cmd = string.Format("SELECT IDENT_CURRENT('{0}') + IDENT_INCR('{0}') AS [Identity]", safeName);
            // GetFirstRow swallows errors and returns an empty dictionary, so a failed query ends
            // with id 0.
            var rr = GetFirstRow(cmd);
            // A NULL result is stored as DBNull.Value, not null, so this check passes; its
            // ToString() is empty, TryParse fails and id stays 0.
            if (rr.ContainsKey("Identity") && rr["Identity"] != null)
            {
                int.TryParse(rr["Identity"].ToString(), out id);
            }

            return id;
        }

        /// <summary>
        /// The reader is returned open and holds the connection until the caller closes it.
        /// </summary>
        public DbDataReader CreateDataReader(string commandText)
        {
            DbCommand cmd = dbProviderFactory.CreateCommand();
            cmd.Connection = cn;
            cmd.CommandText = commandText;
            cmd.CommandTimeout = 0;
            return cmd.ExecuteReader();
        }
        public DbDataAdapter CreateDataAdapter(string commandText, params object[] parameters)
        {
            DbDataAdapter da = dbProviderFactory.CreateDataAdapter();
            DbCommand cmd = dbProviderFactory.CreateCommand();
            cmd.Connection = cn;
            cmd.CommandTimeout = 0;
            cmd.CommandText = commandText;
            da.SelectCommand = cmd;

            for (int i = 0; i < parameters.Length; i += 2)
            {
                System.Data.Common.DbParameter p = dbProviderFactory.CreateParameter();
                p.DbType = (DbType)parameters[i];
                p.ParameterName = "@param" + i / 2;
                p.Value = parameters[i + 1];
                cmd.Parameters.Add(p);
            }

            return da;
        }

        /// <summary>
        /// Skips the first startRecord rows and keeps at most maxRecord more. On failure the empty
        /// or partly filled table is returned rather than an exception.
        /// </summary>
        public DataTable FetchTable(int startRecord, int maxRecord, string commandText, params object[] parameters)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();
                DbDataAdapter da = CreateDataAdapter(commandText, parameters);
                da.Fill(startRecord, maxRecord, new System.Data.DataTable[] { dt });
                return dt;
            }
            catch (System.Exception exc)
            {
                ApplicationLoggers.Instance.WriteError("DataBase FetchTable failed: " + exc.Message);
                return dt;
            }
        }

        public abstract int GetTableRowsCount(string tableName);
        public abstract string[] GetTableColumnsNames(string tableName);

        /// <summary>
        /// Unlike the paged overload, a failure here is logged and rethrown.
        /// </summary>
        public DataTable FetchTable(string commandText, params object[] parameters)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();
                DbDataAdapter da = CreateDataAdapter(commandText, parameters);
                da.Fill(dt);
                return dt;
            }
            catch (System.Exception exc)
            {
                ApplicationLoggers.Instance.WriteError("DataBase FetchTable failed: " + exc.Message);
                throw;
            }
        }

        /// <summary>
        /// Values that do not parse as int, including DBNull, whose text is empty, are skipped; a
        /// column name not in the result throws, which is logged and rethrown.
        /// </summary>
        public IList<int> GetList(string commandText, string col)
        {
            IList<int> list = new List<int>();
            try
            {

                DataTable dt = FetchTable(commandText);

                int num;
                foreach (DataRow row in dt.Rows)
                    if (int.TryParse(row[col].ToString(), out num))
                        list.Add(num);
                return list;
            }
            catch (System.Exception exc)
            {
                ApplicationLoggers.Instance.WriteError("DataBase GetList failed: " + exc.Message);
                throw exc;
            }
        }

        /// <summary>
        /// Only the first row is read; with no rows, or on any error, the result is an empty
        /// dictionary.
        /// </summary>
        public IDictionary<string, object> GetFirstRow(string commandText)
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            DbDataReader rd = null;

            try
            {                
                rd = CreateDataReader(commandText);
                if (rd.HasRows)
                {
  
                    rd.Read();
                    for (int j = 0; j < rd.FieldCount; j++)
                        dict[rd.GetName(j)] = rd[j];
                }

            }
            catch (System.Exception exc)
            {
                ApplicationLoggers.Instance.WriteError("DataBase GetFirstRow failed: " + exc.Message);
            }
            finally 
            {
                // Closing in finally frees the connection even when reading fails.
                if (rd != null) rd.Close();
            }

            return dict;
        }

        /// <summary>
        /// The command builder derives the INSERT from the adapter's SelectCommand, so the adapter
        /// must already have one, for example from CreateDataAdapter.
        /// </summary>
        public void CreateInsertCommand(DbDataAdapter adapter)
        {
            var da = dbProviderFactory.CreateCommandBuilder();
            da.DataAdapter = adapter;
            adapter.InsertCommand = da.GetInsertCommand();

        }
        public virtual int ExeInsertCommand(string commandText, params object[] parameters)
        {
            try
            {


                DbDataAdapter da = dbProviderFactory.CreateDataAdapter();
                DbCommand cmd = dbProviderFactory.CreateCommand();
                for (int i = 0; i < parameters.Length; i += 2)
                {
                    DbParameter p = dbProviderFactory.CreateParameter();
                    p.DbType = (DbType)parameters[i];
                    p.ParameterName = "@param" + i / 2;
                    p.Value = parameters[i + 1];
                    cmd.Parameters.Add(p);
                }

                cmd.Connection = cn;
                cmd.CommandTimeout = 0;
                cmd.CommandText = commandText + "; select @@identity";
                cmd.CommandType = CommandType.Text;
                da.InsertCommand = cmd;

                // The reader is closed on every path, as the connection serves no other command
                // while it is open.
                using (DbDataReader read = cmd.ExecuteReader())
                {
                    int id = -1;
                    if (read.HasRows && read.Read())
                    {
                        // The identity arrives as a decimal and is narrowed to int.
                        id = (int)read.GetDecimal(0);
                    }
                    read.Close();
                    return id;
                }
            }
            catch (System.Exception exc)
            {

                ApplicationLoggers.Instance.WriteError("DataBase ExeInsertCommand failed: " + exc.Message);
                throw;
            }
        }

        /// <summary>
        /// Returns false instead of throwing on failure; the affected-row count is discarded, so a
        /// delete matching no rows still returns true.
        /// </summary>
        public virtual bool ExeDeleteCommand(string commandText, params object[] parameters)
        {
            DbDataAdapter da = dbProviderFactory.CreateDataAdapter();
            DbCommand cmd = dbProviderFactory.CreateCommand();
            for (int i = 0; i < parameters.Length; i += 2)
            {
                DbParameter p = dbProviderFactory.CreateParameter();
                p.DbType = (DbType)parameters[i];
                p.ParameterName = "@param" + i / 2;
                p.Value = parameters[i + 1];
                cmd.Parameters.Add(p);
            }
            cmd.Connection = cn;
            cmd.CommandTimeout = 0;
            cmd.CommandText = commandText;
            cmd.CommandType = CommandType.Text;
            try
            {
                da.DeleteCommand = cmd;
                cmd.ExecuteNonQuery();
            }
            catch (System.Exception exc)
            {
                ApplicationLoggers.Instance.WriteError("DataBase ExeDeleteCommand failed: " + exc.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Closes and disposes the connection this object holds.
        /// </summary>
        public virtual void Dispose()
        {
            if (cn != null)
            {
                cn.Close();
                cn.Dispose();
            }
        }
    }
}
