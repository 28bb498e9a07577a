/*
 * Exercises the AT.Lib helpers one at a time on the machine the tests run on: an INI file, a
 * registry key, a database file, the wrapper collections, name normalizing and hashing, the
 * program folders, child processes, the foreground-window watcher and the hardware query. Most
 * tests build their own objects and files through Run.TempFile. The registry test deletes its key
 * at the end, and the app-database test writes to a fixed path.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using AT.Lib;
using AT.TordaRix;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    public class ATLibTests
    {
        [Fact]
        public void IniKeepsValuesInTheFile()
        {
            var file = Run.TempFile();
            var ini = new ATINI(file.Replace('/', '\\'));  // a Windows path, as the app builds it
            ini.Set("Application", "Lang", "zh-TW 中文");
            ini.Set("Application", "PID", 42);
            ini.Set("CloseWindow", "Mode", 2);
            ini.Set("application", "pid", 43);
            Assert.Equal("zh-TW 中文", ini.Get("Application", "Lang", "en-US"));
            Assert.Equal(43, ini.Get("Application", "PID", 0));
            // Sections and keys match without regard to case. Setting application/pid overwrote
            // PID rather than adding a key, and the file keeps the first spelling, one header per
            // section and CRLF line ends.
            Assert.Equal("[Application]\r\nLang=zh-TW 中文\r\nPID=43\r\n[CloseWindow]\r\nMode=2\r\n", File.ReadAllText(file));
            // missing key or no number: the default
            Assert.Equal("en-US", ini.Get("Application", "Missing", "en-US"));
            // The int overload falls back to its default when the stored text does not parse as a
            // number.
            Assert.Equal(7, ini.Get("Application", "Lang", 7));
            // Reading from a file that does not exist gives an empty string.
            Assert.Equal("", ATINI._Get(file + ".none", "A", "B"));
            // The last argument caps the result: with 3, only the first two characters of the
            // value come back.
            Assert.Equal("zh", ATINI._Get(file, "Application", "Lang", "", 3));
        }

        [Fact]
        public void RegistryKeepsStringsAndNumbers()
        {
            // The key lives under HKEY_CURRENT_USER and is deleted at the end, so a rerun starts
            // without it.
            var reg = new ATReg(@"HKEY_CURRENT_USER\Software\BRIVERIA\ATTest");
            reg.Set("Name", "value");
            reg.Set("Count", 3);
            Assert.Equal(("value", 3), (reg.Get("Name", "x"), reg.Get("Count", -1)));
            Assert.Equal(("x", -1), (reg.Get("None", "x"), reg.Get("None", -1)));
            // Asking for a number where a string is stored throws instead of returning the
            // default.
            Assert.Throws<InvalidCastException>(() => reg.Get("Name", -1));
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\BRIVERIA\ATTest");
        }

        [Fact]
        public void DatabaseTablesRows()
        {
            var db = new ATDB();
            Assert.True(db.Open(Run.TempFile()));
            Assert.True(db.CreateTable("exes", new Dictionary<string, string> { { "group_id", "INTEGER" }, { "status", "INTEGER" }, { "name", "TEXT" } }));
            // Insert carries the single quote as data, since the row reads back as o'neil. The
            // Update condition below is raw SQL and must double it.
            Assert.True(db.Insert("exes", new Dictionary<string, object> { { "group_id", 2L }, { "status", 1 }, { "name", "o'neil" } }));
            Assert.True(db.Insert("exes", new Dictionary<string, object> { { "group_id", 3L }, { "status", 1 }, { "name", "b" } }));
            // A null value sets the column to null, and the condition finds its row only through
            // the doubled quote.
            Assert.True(db.Update("exes", new Dictionary<string, object> { { "group_id", 5L }, { "status", null } }, "name='o''neil'"));
            // Update returns false when its condition matches no row.
            Assert.False(db.Update("exes", new Dictionary<string, object> { { "status", 0 } }, "name='none'"));
            // Inserting into a table that was never created returns false.
            Assert.False(db.Insert("missing", new Dictionary<string, object> { { "a", 1 } }));
            // Rows come back in insertion order, with integer columns as long.
            var rows = (List<Dictionary<string, dynamic>>)db.Select("exes");
            Assert.Equal(2, rows.Count);
            Assert.Equal((5L, (object)null, "o'neil"), ((long)rows[0]["group_id"], (object)rows[0]["status"], (string)rows[0]["name"]));
            Assert.Equal(3L, rows[1]["group_id"]);
            db.Close();
            // Open returns false when the folder of the path does not exist.
            Assert.False(db.Open("/no/such/dir/x.db"));
        }

        [Fact]
        public void AppDatabaseCreatesItsTable()
        {
            // Constructing ATAppDatabase is expected to leave a COMPANY table in C:\temp\test.db.
            // Ticks give an ID that differs on each run.
            new ATAppDatabase();
            var db = new ATDB();
            Assert.True(db.Open("C:\\temp\\test.db"));
            Assert.True(db.Insert("COMPANY", new Dictionary<string, object> { { "ID", DateTime.Now.Ticks }, { "NAME", "n" }, { "AGE", 1 } }));
            Assert.NotEmpty(db.Select("COMPANY"));
            db.Close();
        }

        [Fact]
        public void ListsQueuesAndSets()
        {
            var list = new ATList<int>();
            // Adding 1 and 3, inserting 2 between them and adding 4 gives [1,2,3,4]. Removing 4
            // and then index 0 leaves [2,3].
            list.Add(1); list.Add(3); list.Insert(1, 2); list.Add(4);
            Assert.True(list.Remove(4));
            list.RemoveAt(0);
            Assert.Equal(new[] { 2, 3 }, list.List);
            list.Clear();
            Assert.Equal(0, list.Count);

            var queue = new ATQueue<string>();
            queue.Enqueue("a"); queue.Enqueue("b");
            // Tuple members are evaluated left to right, so Peek sees a, Dequeue takes it, and one
            // item is left.
            Assert.Equal(("a", "a", 1), (queue.Peek(), queue.Dequeue(), queue.Count));
            queue.Clear();
            // An emptied queue throws on Dequeue.
            Assert.Throws<InvalidOperationException>(() => queue.Dequeue());

            var set = new ATHashSet<string>();
            Assert.True(set.Add("a"));
            // A second Add of the same item reports false and leaves one entry.
            Assert.False(set.Add("a"));
            Assert.True(set.Contains("a") && set.Count == 1);
            Assert.True(set.Remove("a"));
            Assert.False(set.Contains("a") || set.Remove("a"));
        }

        [Theory]
        [InlineData("/games/Foo.EXE", "foo")]
        [InlineData(" Bar.exe ", "bar")]
        [InlineData("setup.exe.bak", "setup.exe.bak")]
        [InlineData(null, null)]
        public void FileNamesAreNormalized(string name, string normalized)
        {
            // Normalizing drops the folder, the surrounding spaces, the case and a final .exe. An
            // .exe that is not at the end stays, and null passes through.
            Assert.Equal(normalized, ATUtil.NormalizeFileName(name));
        }

        [Fact]
        public void NamesHashAndCorporations()
        {
            string hash = ATUtil.GetFileNameHash("foo");
            // The hash is 32 lowercase hex characters, which normalizing leaves unchanged.
            Assert.Equal("acbd18db4cc2f85cedef654fccc4a4d8", hash);
            Assert.Equal(hash, ATUtil.NormalizeFileName(hash)); // GFDB compares a normalized stored name with it
            // A null name hashes to null.
            Assert.Null(ATUtil.GetFileNameHash(null));
            // Corporation names are trimmed and lowercased, keeping their inner spaces and
            // punctuation.
            Assert.Equal("contoso ltd.", ATUtil.NormalizeCorporationName(" Contoso Ltd. "));
        }

        [Fact]
        public void WindowsFolders()
        {
            // ExeDir is the folder of the assembly that holds ATWin. The user and data folders
            // both end in the same two folder names.
            Assert.Equal(Path.GetDirectoryName(typeof(ATWin).Assembly.Location), ATWin.ExeDir);
            Assert.EndsWith("\\BRIVERIA\\TordaRix", ATWin.UserDir);
            Assert.EndsWith("\\BRIVERIA\\TordaRix", ATWin.DataDir);
            Assert.True(Directory.Exists(ATWin.TempDir));
            ATWin.DelTempDir();
            // A missing file gives null version info, while the library's own assembly gives some.
            Assert.Null(ATWin.GetFileVersionInfo("/no/such/file.exe"));
            Assert.NotNull(ATWin.GetFileVersionInfo(typeof(ATWin).Assembly.Location));
        }

        [Fact]
        public void ProcessesRunWithTheirOutput()
        {
            // Execute with an out parameter waits for the program and returns its exit code,
            // together with everything it wrote to stdout, newline included.
            Assert.Equal(3, ATProcess.Execute("sh", "-c \"echo hi; exit 3\"", out string output));
            Assert.Equal("hi\n", output);
            // A program that cannot start gives -1 and a null output.
            Assert.Equal(-1, ATProcess.Execute("/no/such/program", "", out output));
            Assert.Null(output);
            var watch = Stopwatch.StartNew();
            // The overload without output returns true without waiting for the program to finish:
            // a 3 s sleep must return in under 2 s.
            Assert.True(ATProcess.Execute("sleep", "3"));
            Assert.True(watch.ElapsedMilliseconds < 2000);
            // It returns false when the program cannot start.
            Assert.False(ATProcess.Execute("/no/such/program", ""));
        }

        [Fact]
        public void ForegroundWindowOwnerIsRaised()
        {
            // The user32 stand-in's foreground window is the pid in the file named by USER32_FOREGROUND
            var foreground = Run.TempFile();
            Environment.SetEnvironmentVariable("USER32_FOREGROUND", foreground);
            // The event may arrive on another thread, so a BlockingCollection hands the process to
            // the test, which waits up to 10 s.
            var raised = new System.Collections.Concurrent.BlockingCollection<Process>();
            var manager = new ATProcessManager();
            manager.ForegroundWindowChanged += raised.Add;
            manager.Start();
            try
            {
                File.WriteAllText(foreground, Process.GetCurrentProcess().Id.ToString());
                Assert.True(raised.TryTake(out Process process, 10000));
                Assert.Equal(Process.GetCurrentProcess().Id, process.Id);
            }
            finally
            {
                // Stop runs in finally so the manager stops watching even when an assertion fails.
                manager.Stop();
            }
        }

        [Fact]
        public void PlatformWithoutWmi()
        {
            // Mono has no WMI: no maker, no product, chassis unknown -> treated as a notebook
            Assert.Equal(("", "", null), (ATBios.Manufacturer, ATBios.Product, ATBios.ChassisTypes));
            Assert.False(BRIVERIA.IsBRIVERIA());
            // An unknown chassis is reported as NOTEBOOK, and the maker check fails because the
            // maker is empty.
            Assert.Equal(HOST_PLATFORM.NOTEBOOK, BRIVERIA.GetChassisType());
        }
    }
}
