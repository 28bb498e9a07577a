/*
 * Keeps per-user network policy data in a local database file and caches its tables in memory. On
 * construction it makes sure a user copy of the database exists, copying the one next to the
 * executable if needed, then loads seven tables into dictionaries of rows. Lookups scan the cached
 * rows. Inserts write to the database first and add the row to the cache only if that write
 * succeeds. Policies are created lazily from defaults when first requested. ResetPolicy reloads
 * the executable's copy of the database and writes its values back over the user's rows for one
 * mode.
 */
using AT.Lib;
using AT.Lib.Net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;

namespace TordaRix
{
    public class GFDB : ATDB
    {
        /// <summary>
        /// Template database next to the executable; it is copied to the user location and read
        /// again by ResetPolicy.
        /// </summary>
        static string app_db = ATWin.ExeDir + @"\gf.db";

        static string user_dir = ATWin.UserDir;
        static string user_db = user_dir + @"\gf.db";

        /// <summary>
        /// Cached rows of the user database, keyed by table name. The lookup methods scan these
        /// lists, and successful inserts append to them.
        /// </summary>
        Dictionary<string, List<Dictionary<string, dynamic>>> user_tables;

        /// <summary>
        /// Group rows keyed by their enum_id. Only the first row seen for each enum_id is kept.
        /// </summary>
        Dictionary<AT_NET_GROUP_TYPE, Dictionary<string, dynamic>> groups
            = new Dictionary<AT_NET_GROUP_TYPE, Dictionary<string, dynamic>>();

        Dictionary<AT_NET_MODE_TYPE, Dictionary<string, dynamic>> modes
            = new Dictionary<AT_NET_MODE_TYPE, Dictionary<string, dynamic>>();

        /// <summary>
        /// Maps a group row's group_id back to its enum. It is filled only when a new enum_id
        /// enters groups, so it never holds duplicates.
        /// </summary>
        public Dictionary<long, AT_NET_GROUP_TYPE> group_types = new Dictionary<long, AT_NET_GROUP_TYPE>();

        /// <summary>
        /// Values copied into every new policy row. Upload is 1024*1024 = 1048576 and download is
        /// 1024*1024*2 = 2097152.
        /// </summary>
        Dictionary<string, object> default_policy = new Dictionary<string, object>()
        {
            { "rule", (long)AT_NET_RULE_TYPE.LIMIT },
            { "priority", (long)AT_NET_PRIORITY_TYPE.MEDIUM },
            { "upload", 1024L * 1024 },
            { "download", 1024L * 1024 * 2 },
            { "block", 0 },
            { "speed", 0 },
            { "net", 0 }
        };

        /// <summary>
        /// The template is copied only when no user file exists, so an existing user database keeps
        /// its edits. Loading happens after the copy so the user file is present to open.
        /// </summary>
        public GFDB()
        {
            if (!Directory.Exists(user_dir))
            {
                Directory.CreateDirectory(user_dir);
            }

            if (!File.Exists(user_db))
            {
                File.Copy(app_db, user_db);
            }

            user_tables = GetTables(user_db);
        }

        /// <summary>
        /// Reads all seven tables in one open session and closes it before any processing. Returns
        /// null if the file cannot be opened. Each call also adds new modes and groups to the
        /// shared enum dictionaries, so calling it again for another file only adds enum_ids not
        /// already present.
        /// </summary>
        Dictionary<string, List<Dictionary<string, dynamic>>> GetTables(string db_file)
        {
            var tables = new Dictionary<string, List<Dictionary<string, dynamic>>>();

            if (!Open(db_file))
            {
                return null;
            }

            tables.Add("conf", Select("conf"));
            tables.Add("modes", Select("modes"));
            tables.Add("groups", Select("groups"));
            tables.Add("policy", Select("policy"));
            tables.Add("exes", Select("exes"));
            tables.Add("corps", Select("corps"));
            tables.Add("ips", Select("ips"));

            Close();

            // init mode dic

            foreach (var mode in tables["modes"])
            {
                // This guard lets GetTables run a second time (from ResetPolicy) without Add
                // throwing on a duplicate enum_id.
                if (!modes.ContainsKey((AT_NET_MODE_TYPE)mode["enum_id"]))
                {
                    modes.Add((AT_NET_MODE_TYPE)mode["enum_id"], mode);
                }
            }

            // init group dic

            foreach (var group in tables["groups"])
            {
                if (!groups.ContainsKey((AT_NET_GROUP_TYPE)group["enum_id"]))
                {
                    groups.Add((AT_NET_GROUP_TYPE)group["enum_id"], group);
                    group_types.Add(group["group_id"], (AT_NET_GROUP_TYPE)group["enum_id"]);
                }
            }

            return tables;
        }

        public Dictionary<string, List<Dictionary<string, dynamic>>> Tables
        {
            get { return user_tables; }
        }

        /// <summary>
        /// Searches the cached rows instead of the modes dictionary, so it also finds rows added
        /// later. Returns null when nothing matches.
        /// </summary>
        public Dictionary<string, dynamic> GetMode(AT_NET_MODE_TYPE enum_id)
        {
            foreach (var mode in Tables["modes"])
            {
                if ((long)enum_id == mode["enum_id"])
                {
                    return mode;
                }
            }

            return null;
        }

        /// <summary>
        /// The cache is changed only after a successful Insert, so Tables never holds a row the
        /// database rejected. Returns false if the database fails to open or the insert fails.
        /// </summary>
        public bool InsertData(string table, Dictionary<string, object> data)
        {
            if (!Open(user_db))
            {
                return false;
            }

            bool inserted = Insert(table, data);

            Close();

            if (!inserted)
            {
                return false;
            }

            Tables[table].Add(data);

            return true;
        }

        public Dictionary<string, dynamic> GetMode(long mode_id)
        {
            foreach (var mode in Tables["modes"])
            {
                if (mode_id == mode["mode_id"])
                {
                    return mode;
                }
            }

            return null;
        }

        public Dictionary<string, dynamic> GetGroup(AT_NET_GROUP_TYPE enum_id)
        {
            foreach (var group in Tables["groups"])
            {
                if (group["enum_id"] == (long)enum_id)
                {
                    return group;
                }
            }
            return null;
        }

        public Dictionary<string, dynamic> GetGroup(long group_id)
        {
            foreach (var group in Tables["groups"])
            {
                if (group["group_id"] == group_id)
                {
                    return group;
                }
            }
            return null;
        }

        public List<Dictionary<string, dynamic>> GetCorps(long group_id)
        {
            // Returns a new list. An unknown group_id gives an empty list, not null.
            return Tables["corps"].Where(corp => corp["group_id"] == group_id).ToList();
        }

        /// <summary>
        /// The stored name is the hash of the normalized file name, and status is set to 1. The row
        /// is returned whatever InsertData reports, and null is returned only when the group type
        /// has no row.
        /// </summary>
        public Dictionary<string, dynamic> NewExe(AT_NET_GROUP_TYPE group_type, string file_name, string file_path)
        {
            var group = GetGroup(group_type);

            if (group == null)
            {
                return null;
            }

            string hash_name = ATUtil.GetFileNameHash(ATUtil.NormalizeFileName(file_name));

            var exe = new Dictionary<string, dynamic>();

            exe.Add("group_id", group["group_id"]);
            exe.Add("status", 1);
            exe.Add("name", hash_name);

            InsertData("exes", exe);

            return exe;
        }

        public List<Dictionary<string, dynamic>> GetExes(long group_id)
        {
            return Tables["exes"].Where(exe => exe["group_id"] == group_id).ToList();
        }

        /// <summary>
        /// The given name is normalized and hashed. Each stored name is normalized but not hashed
        /// again before it is compared with that hash.
        /// </summary>
        public Dictionary<string, dynamic> GetExe(string file_name)
        {
            string hash_name = ATUtil.GetFileNameHash(ATUtil.NormalizeFileName(file_name));

            foreach (var exe in Tables["exes"])
            {
                if (ATUtil.NormalizeFileName(exe["name"]) == hash_name)
                {
                    return exe;
                }
            }

            return null;
        }

        public void UpdateExe(Dictionary<string, object> exe)
        {
            if (Open(user_db))
            {
                // Doubling single quotes keeps the name a valid SQL string literal. Only the
                // database is written here; Tables is not changed.
                Update("exes", exe, "name='" + Convert.ToString(exe["name"]).Replace("'", "''") + "'");

                Close();
            }
        }

        /// <summary>
        /// The defaults are added after mode_id and group_id. No default key shares their names, so
        /// the ids stay as passed.
        /// </summary>
        public Dictionary<string, dynamic> NewPolicy(long mode_id, long group_id)
        {
            var policy = new Dictionary<string, object>()
            {
                {"mode_id", mode_id},
                {"group_id", group_id}
            };

            foreach (var def in default_policy)
            {
                policy[def.Key] = def.Value;
            }

            InsertPolicy(policy);

            return policy;
        }

        /// <summary>
        /// Never returns null: a missing pair is created with the default values and inserted.
        /// </summary>
        public Dictionary<string, dynamic> GetPolicy(long mode_id, long group_id)
        {
            foreach (var policy in Tables["policy"])
            {
                if (policy["mode_id"] == mode_id)
                {
                    if (policy["group_id"] == group_id)
                    {
                        return policy;
                    }
                }
            }

            return NewPolicy(mode_id, group_id);
        }

        public Dictionary<string, dynamic> GetPolicy(AT_NET_MODE_TYPE mode_type, AT_NET_GROUP_TYPE group_type)
        {
            // Indexing the dictionaries throws KeyNotFoundException if the enum was not loaded
            // from the modes or groups table.
            long group_id = groups[group_type]["group_id"];
            long mode_id = modes[mode_type]["mode_id"];

            return GetPolicy(mode_id, group_id);
        }

        public bool InsertPolicy(Dictionary<string, object> policy)
        {
            if (!Open(user_db))
            {
                return false;
            }

            bool inserted = Insert("policy", policy);

            Close();

            if (!inserted)
            {
                return false;
            }

            Tables["policy"].Add(policy);

            return true;
        }

        public void UpdatePolicy(long mode_id, long group_id, Dictionary<string, object> policy)
        {
            if (Open(user_db))
            {
                // Rows are matched on both ids. Only the database is written.
                Update("policy", policy, "mode_id='" + mode_id + "' AND group_id='" + group_id + "'");

                Close();
            }
        }

        public void UpdatePolicy(AT_NET_MODE_TYPE mode_type, AT_NET_GROUP_TYPE group_type, string field, long value)
        {
            // The row returned is the cached dictionary when it exists, so setting the field here
            // also updates Tables before the database write.
            var policy = GetPolicy(mode_type, group_type);

            if (policy != null)
            {
                policy[field] = value;

                UpdatePolicy(policy["mode_id"], policy["group_id"], policy);
            }
        }

        /// <summary>
        /// Reloads the template database and, for each template policy of this mode, finds user
        /// rows with the same mode_id and group_id. Every template column that differs is copied
        /// onto the user row, and only changed rows are written back.
        /// </summary>
        public void ResetPolicy(AT_NET_MODE_TYPE mode_type)
        {
            var app_tables = GetTables(app_db);

            var mode = GetMode(mode_type);
            long mode_id = mode["mode_id"];

            foreach (var app_policy in app_tables["policy"])
            {
                if (app_policy["mode_id"] != mode_id) continue;
                // The wait cursor is set only once a template row for this mode is found. The
                // arrow cursor is restored after the loop either way.
                Mouse.OverrideCursor = Cursors.Wait;

                foreach (var user_policy in user_tables["policy"])
                {
                    if (user_policy["mode_id"] != mode_id) continue;
                    if (user_policy["group_id"] != app_policy["group_id"]) continue;

                    bool is_change = false;

                    foreach (var key in app_policy.Keys)
                    {
                        // The comparison is dynamic, so values stored with different numeric
                        // types, such as int 0 and long 0, can compare equal here.
                        if (user_policy[key] != app_policy[key])
                        {
                            user_policy[key] = app_policy[key];

                            is_change = true;
                        }
                    }

                    if (is_change)
                    {
                        UpdatePolicy(user_policy["mode_id"], user_policy["group_id"], user_policy);
                    }
                }
            }

            Mouse.OverrideCursor = Cursors.Arrow;
        }
    }
}
