namespace Pelledor.CSharpCommon
{
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Data.Common;
  using System.Data.SqlClient;
  using Pelledor.CSharpCommon.Loggers;

  /// <summary>
  /// Class SqlServerDB
  /// </summary>
  public class SqlServerDB : DataBase
  {
    /// <summary>
    /// The connection string SQL authentication format
    /// </summary>
    private const string CONNECTION_STRING_SQL_AUTHENTICATION_FORMAT = "Data Source={0};Initial Catalog={1}; user ID={2}; password={3}";

    /// <summary>
    /// The connection string nt authentication format
    /// </summary>
    private const string CONNECTION_STRING_NT_AUTHENTICATION_FORMAT = "Data Source={0};Initial Catalog={1}; Integrated Security=True";

    /// <summary>
    /// The get table size query format
    /// </summary>
    private const string GET_TABLE_SIZE_QUERY_FORMAT = "SELECT rows FROM sysindexes WHERE id = OBJECT_ID('{0}') AND indid < 2";

    /// <summary>
    /// The get table cols query format
    /// </summary>
    private const string GET_TABLE_COLS_QUERY_FORMAT = " SELECT COLUMN_NAME FROM INFORMATION_SCHEMA.COLUMNS WHERE table_name = '{0}'";

    /// <summary>
    /// Initializes a new instance of the <see cref="SqlServerDB" /> class.
    /// </summary>
    /// <param name="username">The username.</param>
    /// <param name="password">The password.</param>
    /// <param name="instance">The instance.</param>
    /// <param name="database">The database.</param>
    public SqlServerDB(string username, string password, string instance, string database) :
       this(new SqlConnectionStringBuilder { DataSource = instance, InitialCatalog = database, UserID = username, Password = password }.ConnectionString)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SqlServerDB"/> class.
    /// </summary>
    /// <param name="instance">The instance.</param>
    /// <param name="database">The database.</param>
    public SqlServerDB(string instance, string database) :
       this(new SqlConnectionStringBuilder { DataSource = instance, InitialCatalog = database, IntegratedSecurity = true }.ConnectionString)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SqlServerDB"/> class.
    /// </summary>
    /// <param name="connectionString">The connection string.</param>
    /// <exception cref="System.Exception">
    /// </exception>
    public SqlServerDB(string connectionString)
       : base("System.Data.SqlClient")
    {
      this.cn = this.dbProviderFactory.CreateConnection();
      this.cn.ConnectionString = connectionString;

      try
      {
        string[] dbInfo = this.cn.DataSource.Split('\\');
        if (Singleton<NetworkConfig>.Instance.IsLocalIpAddress(dbInfo[0]))
        {
          string newCnStr = this.cn.DataSource.Replace(dbInfo[0], "localhost");
          string newConnectionString = connectionString.Replace(this.cn.DataSource, newCnStr);
          this.cn.ConnectionString = newConnectionString;
        }

        this.cn.Open();
      }
      catch (System.Exception ex)
      {
        // The failure is logged, then rethrown with `throw;` so the original stack trace is kept.
        ApplicationLoggers.Instance.WriteError("SqlServerDB failed to open database connection: " + ex.Message);
        throw;
      }
    }

    /// <summary>
    /// Drops the table.
    /// </summary>
    /// <param name="tableName">Name of the table.</param>
    /// <returns></returns>
    public override int DropTable(string tableName)
    {
      // The name is embedded in string literals, so its quotes are doubled. The 'U' check limits
      // this to user tables and makes it a no-op when the table does not exist.
      string query = string.Format(" IF OBJECT_ID(N'{0}', 'U') IS NOT NULL EXEC(N'DROP TABLE ' + N'{0}') ", EscapeLiteral(tableName));
      return this.ExecCommand(query);
    }

    /// <summary>
    /// Bulks the insert.
    /// </summary>
    /// <param name="tablename">The tablename.</param>
    /// <param name="table">The table.</param>
    /// <exception cref="System.Exception">
    /// </exception>
    public override void BulkInsert(string tablename, DataRow[] table)
    {
      try
      {
        // A separate connection with the same connection string keeps the bulk copy off the shared
        // connection in cn.
        using (SqlConnection connection = new SqlConnection(this.cn.ConnectionString))
        {
          connection.Open();
          using (SqlBulkCopy bulk = new SqlBulkCopy(connection))
          {
            bulk.DestinationTableName = tablename;
            // The timeout is in seconds: 1800 s is 30 minutes.
            bulk.BulkCopyTimeout = 1800;
            bulk.WriteToServer(table);
            bulk.Close();
          }
          connection.Close();
        }
      }
      catch (System.Exception ex)
      {
        ApplicationLoggers.Instance.WriteError("SqlServerDB BulkInsert failed: " + ex.Message);
        throw;
      }
    }

    /// <summary>
    /// Bulks the insert.
    /// </summary>
    /// <param name="tablename">The tablename.</param>
    /// <param name="table">The table.</param>
    public override void BulkInsert(string tablename, DataTable table)
    {
      try
      {
        // This reuses the already-open shared connection. The cast holds because the base is
        // created with the System.Data.SqlClient provider.
        SqlBulkCopy bulk = new SqlBulkCopy((SqlConnection)this.cn);
        bulk.DestinationTableName = tablename;
        bulk.BulkCopyTimeout = 1800;
        bulk.WriteToServer(table);
        bulk.Close();
      }
      catch (Exception ex)
      {
        ApplicationLoggers.Instance.WriteError("SqlServerDB BulkInsert failed: " + ex.Message);
        throw;
      }
    }

    /// <summary>
    /// Bulks the insert.
    /// </summary>
    /// <param name="tablename">The tablename.</param>
    public override void BulkInsert(string tablename)
    {
      System.Data.Common.DbConnection connection = this.dbProviderFactory.CreateConnection();
      connection.ConnectionString = this.cn.ConnectionString;
      connection.Open();
      // BULK INSERT reads this file on the SQL Server machine, not on this client.
      string path = @"DayPurchaseCount";
      DbCommand cmd = this.dbProviderFactory.CreateCommand();
      // A CommandTimeout of 0 means no time limit.
      cmd.CommandTimeout = 0;
      cmd.Connection = connection;
      // PARSENAME splits the name into up to three parts, and each part is bracketed with
      // QUOTENAME. For example "db.dbo.T" becomes "[db].[dbo].[T]" and "db..T" becomes
      // "[db]..[T]". An unparsable or null name leaves @target NULL, so a severity 16 error is
      // raised instead. Quotes in @path are doubled.
      cmd.CommandText =
        "DECLARE @target nvarchar(max) = " +
        "CASE WHEN PARSENAME(@table, 3) IS NOT NULL THEN QUOTENAME(PARSENAME(@table, 3)) + N'.' ELSE N'' END + " +
        "CASE WHEN PARSENAME(@table, 2) IS NOT NULL THEN QUOTENAME(PARSENAME(@table, 2)) + N'.' WHEN PARSENAME(@table, 3) IS NOT NULL THEN N'.' ELSE N'' END + " +
        "QUOTENAME(PARSENAME(@table, 1)); " +
        "IF @target IS NULL BEGIN RAISERROR(N'Invalid table name.', 16, 1); END " +
        "ELSE BEGIN DECLARE @sql nvarchar(max) = N'BULK INSERT ' + @target + N' FROM ''' + REPLACE(@path, N'''', N'''''') + N''' WITH (FIELDTERMINATOR ='','', ROWTERMINATOR =''\\n'')'; EXEC(@sql); END";
      DbParameter tableParameter = this.dbProviderFactory.CreateParameter();
      tableParameter.ParameterName = "@table";
      tableParameter.DbType = DbType.String;
      // A null table name is sent as DBNull, which the script rejects with the "Invalid table
      // name." error.
      tableParameter.Value = (object)tablename ?? DBNull.Value;
      cmd.Parameters.Add(tableParameter);
      DbParameter pathParameter = this.dbProviderFactory.CreateParameter();
      pathParameter.ParameterName = "@path";
      pathParameter.DbType = DbType.String;
      pathParameter.Value = path;
      cmd.Parameters.Add(pathParameter);
      try
      {
        cmd.ExecuteNonQuery();
      }
      finally
      {
        cmd.Dispose();
        connection.Close();
      }
    }

    /// <summary>
    /// Gets the total number of table rows.
    /// </summary>
    /// <param name="tableName">The table name.</param>
    /// <returns>Total number of rows.</returns>
    public override int GetTableRowsCount(string tableName)
    {
      int rowsCount = 0;
      // Index rows with indid 0 (heap) or 1 (clustered) carry the table's row count. If no such
      // row exists, the result stays 0.
      DbDataReader reader = this.CreateDataReader(string.Format(GET_TABLE_SIZE_QUERY_FORMAT, EscapeLiteral(tableName)));
      if (reader.Read())
      {
        rowsCount = reader.GetInt32(0);
      }

      reader.Close();
      return rowsCount;
    }

    /// <summary>
    /// Gets the array of the columns names of the table.
    /// </summary>
    /// <param name="tableName">The name table.</param>
    /// <returns>
    /// The array of the columns names of the table.
    /// </returns>
    /// <exception cref="System.Exception">
    /// </exception>
    public override string[] GetTableColumnsNames(string tableName)
    {
      try
      {
        // The lookup matches on table name only. An unknown table yields an empty array.
        DbDataReader reader = this.CreateDataReader(string.Format(GET_TABLE_COLS_QUERY_FORMAT, EscapeLiteral(tableName)));
        List<string> colNames = new List<string>();
        while (reader.Read())
        {
          colNames.Add(reader.GetString(0));
        }

        reader.Close();
        return colNames.ToArray();
      }
      catch (System.Exception ex)
      {
        ApplicationLoggers.Instance.WriteError("SqlServerDB BulkInsert failed: " + ex.Message);
        throw;
      }
    }

    /// <summary>
    /// Escapes a value for use inside a SQL string literal.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns>The escaped value.</returns>
    private static string EscapeLiteral(string value)
    {
      // Single quotes are doubled, so O'Brien becomes O''Brien. Null passes through unchanged.
      return value == null ? null : value.Replace("'", "''");
    }
  }
}
