using System;
using System.Data;
using System.Data.SqlClient;

namespace Pelledor.CSharpCommon
{
    public class SqlServerInstance : SqlServerDB
    {
        /// <summary>
        /// Create a new Database with one data file and one log file
        /// </summary>
        /// <param name="DbName">Database name to be created</param>
        /// <param name="fileLocation">Database file location witout the file name </param>
        public bool CreateDB(String DbName, String fileLocation)
        {
            // An existing database raises an exception rather than returning false.
            if (DatabaseExist(DbName))
                throw new Exception("Database aleardy exists");
            // {0} is the name escaped for a bracketed identifier and {2} for quoted literals. For
            // example, "Sales" with "D:\Data" gives the files D:\Data\Sales.mdf and
            // D:\Data\Sales_log.mdf.
            string sqlCommand = String.Format(@"CREATE DATABASE [{0}] ON  PRIMARY ( NAME = 
                     N'{2}', FILENAME = '{1}\{2}.mdf' , SIZE = 4096KB , MAXSIZE = UNLIMITED, 
                     FILEGROWTH = 4096KB ) LOG ON 
                    ( NAME = N'{2}_log', FILENAME = '{1}\{2}_log.mdf' , SIZE = 1024KB , MAXSIZE = 2048GB , FILEGROWTH = 10%)
                     COLLATE SQL_Latin1_General_CP1_CI_AS;", EscapeBracketed(DbName), EscapeQuoted(fileLocation), EscapeQuoted(DbName));
            return ExecCommand(sqlCommand) != -1;
        }

        /// <summary>
        /// Verify if a Database whit the especified name exists
        /// </summary>
        public bool DatabaseExist(string name)
        {
            String sqlCommand = String.Format("SELECT * FROM sys.databases WHERE name = N'{0}' ", EscapeQuoted(name));
            if (GetFirstRow(sqlCommand).Count > 0)
                return true;
            else return false;
        }

        /// <summary>
        /// Drop the Database with the especified name
        /// </summary>
        public bool DropDB(String DbName)
        {
            // IF EXISTS makes dropping a missing database run without a server error. {0} is
            // bracket-escaped and {1} quote-escaped.
            string sqlCommand = String.Format("IF EXISTS (SELECT name FROM sys.databases WHERE name = N'{1}') DROP DATABASE [{0}]", EscapeBracketed(DbName), EscapeQuoted(DbName));
            return ExecCommand(sqlCommand) != -1;
        }

        /// <summary>
        /// Initalizes a new connection using using especifyc admin account
        /// </summary>
        public SqlServerInstance(string username, string password, string instance) : base(username, password, instance, "master")
        {
            this.ServerName = instance;
        }

        private string instance;
        public string ServerName
        {
            get { return instance; }
            private set { instance = value; }
        }

        /// <summary>
        /// Connect to especifyc Sql Server Instance
        /// </summary>
        public SqlServerInstance(string instance) : base(instance, "master") { this.ServerName = instance; }
        
        /// <summary>
        /// Get a Data.Table representing the newtork instance running on the local network
        /// </summary>
        public static DataTable GetNetworkServers()
        {
            // This is static and uses no connection of this instance.
            return System.Data.Sql.SqlDataSourceEnumerator.Instance.GetDataSources();
        }

        /// <summary>
        /// Returns the fixed drivers available on the server machine
        /// </summary>
        public DataTable GetFixedDrives()
        {
            return this.FetchTable("EXEC sys.xp_fixeddrives");
        }

        /// <summary>
        /// Returns the directories located on path
        /// </summary>
        /// <param name="path">path to be listed</param>
        public DataTable GetPathDirectories(string path)
        {
            try
            {
                // The path is passed as a double-quoted argument, so embedded double quotes are
                // doubled. Null becomes an empty string.
                return this.FetchTable(String.Format("EXEC sys.xp_subdirs \"{0}\"", (path ?? String.Empty).Replace("\"", "\"\"")));
            }
            catch (SqlException e)
            {
                // Only error number 22006 yields null; every other SqlException propagates.
                if (e.Number == 22006)
                    return null;
                else throw e;
            }
        }

        /// <summary>
        /// Null becomes empty and each ' is doubled, so O'Brien becomes O''Brien inside N'...'.
        /// </summary>
        private static string EscapeQuoted(string value)
        {
            return (value ?? String.Empty).Replace("'", "''");
        }

        /// <summary>
        /// Null becomes empty and each ] is doubled, so a]b becomes a]]b inside [...].
        /// </summary>
        private static string EscapeBracketed(string value)
        {
            return (value ?? String.Empty).Replace("]", "]]");
        }

    }
}
