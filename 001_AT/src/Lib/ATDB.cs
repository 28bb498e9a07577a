using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;

namespace AT.Lib
{
    /// <summary>
    /// SQLite database access. Open a file, work on its tables, then Close. Values always travel
    /// as parameters; a where clause given by the caller is used as written.
    /// </summary>
    public class ATDB
    {
        private SQLiteConnection conn = null;

        public ATDB()
        {
        }

        /// <summary>
        /// Open (or create) a database file
        /// </summary>
        /// <returns>true if opened</returns>
        public bool Open(string dbFile)
        {
            Close();
            try
            {
                conn = new SQLiteConnection("Data Source=" + dbFile);
                conn.Open();
                return true;
            }
            catch
            {
                conn = null;
                return false;
            }
        }

        public void Close()
        {
            if (conn != null)
            {
                conn.Close();
                conn = null;
            }
        }

        /// <summary>
        /// Create a table if it doesn't exist yet.
        /// </summary>
        /// <param name="fields">column name -> its SQL definition, ex: {"NAME", "TEXT NOT NULL"}</param>
        public bool CreateTable(string table, Dictionary<string, string> fields)
        {
            string columns = string.Join(", ", fields.Select(field => field.Key + " " + field.Value));
            return Execute("CREATE TABLE IF NOT EXISTS " + table + " (" + columns + ")", null) >= 0;
        }

        /// <summary>
        /// All rows of a table, each as column name -> value (INTEGER columns come as long, NULL as null).
        /// </summary>
        public List<Dictionary<string, dynamic>> Select(string table)
        {
            var rows = new List<Dictionary<string, dynamic>>();
            using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM " + table, conn))
            using (SQLiteDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    var row = new Dictionary<string, dynamic>();
                    for (int i = 0; i < reader.FieldCount; ++i)
                    {
                        row[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                    }
                    rows.Add(row);
                }
            }
            return rows;
        }

        /// <returns>true if the row was inserted</returns>
        public bool Insert(string table, Dictionary<string, object> row)
        {
            string sql = "INSERT INTO " + table + " (" + string.Join(", ", row.Keys) + ") VALUES ("
                + string.Join(", ", row.Keys.Select((key, i) => "@p" + i)) + ")";
            return Execute(sql, row.Values.ToArray()) > 0;
        }

        /// <summary>
        /// Set the row's columns in every row that matches the where clause, ex: "name='abc'".
        /// </summary>
        /// <returns>true if any row was changed</returns>
        public bool Update(string table, Dictionary<string, object> row, string where)
        {
            string sql = "UPDATE " + table + " SET "
                + string.Join(", ", row.Keys.Select((key, i) => key + "=@p" + i)) + " WHERE " + where;
            return Execute(sql, row.Values.ToArray()) > 0;
        }

        /// <summary>
        /// Run one statement with its values as @p0, @p1, ...
        /// </summary>
        /// <returns>rows changed, -1 on failure</returns>
        private int Execute(string sql, object[] values)
        {
            try
            {
                using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
                {
                    for (int i = 0; values != null && i < values.Length; ++i)
                    {
                        cmd.Parameters.AddWithValue("@p" + i, values[i]);
                    }
                    return cmd.ExecuteNonQuery();
                }
            }
            catch
            {
                return -1;
            }
        }
    }
}
