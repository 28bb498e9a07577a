/*
 * Declares an empty ATApp class and a database class that, on construction, creates a COMPANY
 * table from a fixed column list.
 */
using System.Data.SQLite;
using System.Collections.Generic;

using AT.Lib;

namespace AT.TordaRix
{
    class ATApp
    {
        public ATApp()
        {
        }
    }

    /// <summary>
    /// Application database
    /// </summary>
    public class ATAppDatabase : ATDB
    {
        public ATAppDatabase()
        {
            // The fixed file path is opened on every construction; Close runs only when Open
            // returns true.
            if (this.Open("C:\\temp\\test.db") == true)
            {
                this.CreateTable("COMPANY", fields);
                this.Close();
            }
        }

        /// <summary>
        /// Available fileds
        /// </summary>
        public static Dictionary<string, string> fields = new Dictionary<string, string>() {
            {"ID",   "ID INT PRIMARY KEY NOT NULL"},
            {"NAME", "TEXT NOT NULL"},
            {"AGE",  "INT NOT NULL"},
            {"ADDRESS", "CHAR(50)"},
            {"SALARY",  "REAL"}
            };
    }

}
