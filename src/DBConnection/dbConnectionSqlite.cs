/*
 * Each public method opens its own connection through OpenConnection, runs one SQL text and
 * disposes the connection before it returns, so no connection or transaction spans two calls.
 * Values reach the SQL by name from a Hashtable. UpdateDataBase and SelectDs take finished SQL
 * with no parameters. The database file and the SQL files that stand in for stored procedures are
 * both looked up in the program's base directory.
 */
using Mono.Data.Sqlite;
using System;
using System.Collections;
using System.Data;
using System.IO;
namespace AttendanceSolution.DBConnection
{
    // Reaches the application's SQLite database file, Attendance.db beside the program,
    // and creates it from Schema.sql when it does not exist yet.
    public class dbConnectionSqlite
    {
        #region Variables
        /// <summary>
        /// The app domain's base directory, so the database and SQL files sit with the program's
        /// assemblies rather than in the working directory.
        /// </summary>
        string appFolder = AppDomain.CurrentDomain.BaseDirectory;
        #endregion
        #region Methods
        private SqliteConnection OpenConnection()
        {
            string dataBaseFile = Path.Combine(appFolder, "Attendance.db");
            // Checked before Open, because opening a SQLite file that does not exist creates it
            // empty, and the schema step would then never run.
            bool isNew = !File.Exists(dataBaseFile);
            SqliteConnection con = new SqliteConnection("Data Source=" + dataBaseFile);
            con.Open();
            if (isNew)
            {
                // The whole schema script is passed as a single command text.
                using (SqliteCommand cmd = new SqliteCommand(File.ReadAllText(Path.Combine(appFolder, "Schema.sql")), con))
                {
                    cmd.ExecuteNonQuery();
                }
            }
            return con;
        }
        private static SqliteCommand CreateCommand(string sql, Hashtable htParam, SqliteConnection con)
        {
            SqliteCommand cmd = new SqliteCommand(sql, con);
            if (htParam != null)
            {
                foreach (DictionaryEntry de in htParam)
                {
                    // Hashtable order is not fixed, so the SQL must use named parameters whose
                    // names match the keys.
                    cmd.Parameters.Add(new SqliteParameter(de.Key.ToString(), de.Value));
                }
            }
            return cmd;
        }
        public void UpdateDataBase(string sql)
        {
            ExecuteNonQuery(sql, null);
        }
        public DataSet SelectDs(string sql)
        {
            DataSet ds = new DataSet();
            using (SqliteConnection con = OpenConnection())
            using (SqliteDataAdapter da = new SqliteDataAdapter(sql, con))
            {
                // The result comes out as the first table of the set, which callers read as
                // Tables[0].
                da.Fill(ds);
            }
            return ds;
        }
        public int ExecuteNonQuery(string sql, Hashtable htParam)
        {
            using (SqliteConnection con = OpenConnection())
            using (SqliteCommand cmd = CreateCommand(sql, htParam, con))
            {
                return cmd.ExecuteNonQuery();
            }
        }
        // SQLite has no stored procedures: each one is the SQL file of its name beside the program.
        public DataTable ExecuteStoredProcedureDataTable(string name, Hashtable htParam)
        {
            // The table is named after the procedure.
            DataTable dt = new DataTable(name);
            // The file is read again on every call, and a missing file throws before any
            // connection is opened.
            string sql = File.ReadAllText(Path.Combine(appFolder, name + ".sql"));
            using (SqliteConnection con = OpenConnection())
            using (SqliteCommand cmd = CreateCommand(sql, htParam, con))
            using (SqliteDataAdapter da = new SqliteDataAdapter(cmd))
            {
                da.Fill(dt);
            }
            return dt;
        }
        #endregion
    }
}
