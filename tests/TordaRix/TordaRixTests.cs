using AT.Lib;
using AT.Lib.Core;
using AT.Lib.Net;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using TordaRix;
using Xunit;

namespace Tests
{
    // TordaRix.exe's non-UI jobs, through its own classes. The user folder (gf.ini, gf.db, signal
    // files) is a fresh temporary one: Mono takes LocalApplicationData from XDG_DATA_HOME.
    public class TordaRixTests
    {
        static readonly string data_home = Path.Combine(Path.GetTempPath(), "tordarix-tests-" + Process.GetCurrentProcess().Id);
        static readonly string user_db;

        static TordaRixTests()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", data_home);
            Directory.CreateDirectory(ATWin.UserDir);
            user_db = Path.Combine(ATWin.UserDir, "gf.db");
        }

        static GFDB FreshDB()
        {
            // GFDB copies the shipped gf.db to the user folder only when there is none.
            File.Delete(user_db);
            return new GFDB();
        }

        [Fact]
        public void NewProgramIsLookedUpAndStoredInTheDatabase()
        {
            var db = FreshDB();
            Assert.Equal(AT_NET_GROUP_TYPE.GAME, db.group_types[(long)db.GetExe(@"C:\Games\Steam\STEAM.exe")["group_id"]]);
            Assert.Null(db.GetExe("mygame.exe"));

            db.NewExe(AT_NET_GROUP_TYPE.LIVESTREAM, "MyGame.exe", @"C:\Games\MyGame.exe");

            // The next start reads it from the user's copy.
            var exe = new GFDB().GetExe(@"D:\mygame.exe");
            Assert.Equal(AT_NET_GROUP_TYPE.LIVESTREAM, db.group_types[(long)exe["group_id"]]);
            Assert.Equal(ATUtil.GetFileNameHash("mygame"), (string)exe["name"]);
        }

        [Fact]
        public void ProgramMovedToAnotherGroupKeepsItOnTheNextStart()
        {
            // As SetGroupWindow saves a program that gf.db holds already
            var db = FreshDB();
            var exe = db.GetExe("steam.exe");
            Assert.Equal(AT_NET_GROUP_TYPE.GAME, db.group_types[(long)exe["group_id"]]);
            exe["group_id"] = db.GetGroup(AT_NET_GROUP_TYPE.WEB)["group_id"];
            db.UpdateExe(exe);

            Assert.Equal(AT_NET_GROUP_TYPE.WEB, db.group_types[(long)new GFDB().GetExe("steam.exe")["group_id"]]);
        }

        [Fact]
        public void PolicyIsReadUpdatedAndResetToTheShippedOne()
        {
            var db = FreshDB();
            var policy = db.GetPolicy(AT_NET_MODE_TYPE.GAMING, AT_NET_GROUP_TYPE.GAME);
            Assert.Equal(AT_NET_PRIORITY_TYPE.HIGHEST, (AT_NET_PRIORITY_TYPE)policy["priority"]);
            Assert.Equal(AT_NET_RULE_TYPE.LIMIT, (AT_NET_RULE_TYPE)policy["rule"]);
            Assert.Equal(1048576L, (long)policy["upload"]);

            db.UpdatePolicy(AT_NET_MODE_TYPE.GAMING, AT_NET_GROUP_TYPE.GAME, "upload", 4096);
            db.UpdatePolicy(AT_NET_MODE_TYPE.GAMING, AT_NET_GROUP_TYPE.GAME, "block", 1);
            db = new GFDB();
            Assert.Equal(4096L, (long)db.GetPolicy(AT_NET_MODE_TYPE.GAMING, AT_NET_GROUP_TYPE.GAME)["upload"]);
            Assert.Equal(1048576L, (long)db.GetPolicy(AT_NET_MODE_TYPE.SMART, AT_NET_GROUP_TYPE.GAME)["upload"]);

            db.ResetPolicy(AT_NET_MODE_TYPE.GAMING);
            db = new GFDB();
            Assert.Equal(1048576L, (long)db.GetPolicy(AT_NET_MODE_TYPE.GAMING, AT_NET_GROUP_TYPE.GAME)["upload"]);
            Assert.Equal(0L, (long)db.GetPolicy(AT_NET_MODE_TYPE.GAMING, AT_NET_GROUP_TYPE.GAME)["block"]);
        }

        [Fact]
        public void ModeGivesGroupsTheirPolicy()
        {
            var mode = new ATNetMode();
            var group = new ATNetGroup("game", AT_NET_GROUP_TYPE.GAME);
            mode.SetPolicy(AT_NET_GROUP_TYPE.GAME, AT_NET_PRIORITY_TYPE.HIGH, AT_NET_RULE_TYPE.LIMIT, 100, 200, 3);

            mode.Apply(group);
            Assert.Equal(new object[] { AT_NET_RULE_TYPE.LIMIT, 100UL, 200UL, AT_NET_PRIORITY_TYPE.HIGH, 3 },
                new object[] { group.rule, group.limit[(int)AT_NET_DIRECTION.SEND], group.limit[(int)AT_NET_DIRECTION.RECV], group.priority, group.net_index });

            // A speed test lets the group through uncapped, block drops it; the caps are kept.
            mode.SetSpeed(AT_NET_GROUP_TYPE.GAME, true);
            mode.Apply(group);
            Assert.Equal(AT_NET_RULE_TYPE.ALLOW, group.rule);
            Assert.True(group.speed_enabled);
            mode.SetBlock(AT_NET_GROUP_TYPE.GAME, true);
            mode.Apply(group);
            Assert.Equal(AT_NET_RULE_TYPE.BLOCK, group.rule);
            mode.SetSpeed(AT_NET_GROUP_TYPE.GAME, false);
            mode.SetBlock(AT_NET_GROUP_TYPE.GAME, false);
            mode.Apply(group);
            Assert.Equal(AT_NET_RULE_TYPE.LIMIT, group.rule);
            Assert.Equal(200UL, group.limit[(int)AT_NET_DIRECTION.RECV]);
        }

        [Fact]
        public void SignalFilesReachTheWatcherEachTime()
        {
            var watcher = new GFFileWatcher();
            var seen = new List<string>();
            var signalled = new AutoResetEvent(false);
            watcher.AddCallback("test", (path, type) => { lock (seen) seen.Add(Path.GetFileName(path)); signalled.Set(); }, WatcherChangeTypes.Created);

            GFFileWatcher.Signal("openfullwin");
            Assert.True(signalled.WaitOne(10000));
            // The same signal again is a new file, so it is seen again.
            GFFileWatcher.Signal("openfullwin");
            Assert.True(signalled.WaitOne(10000));
            GFFileWatcher.Signal("setmode_3");
            Assert.True(signalled.WaitOne(10000));
            lock (seen) Assert.Equal(new[] { "openfullwin", "openfullwin", "setmode_3" }, seen);
        }

        [Fact]
        public void OnlineLookupAndUpdateCheckAskTheServer()
        {
            var data = Run.TempFile();
            File.WriteAllText(data, "{\"exes\": {\"valorant\": \"GAME\", \"vlc\": \"STREAM\"}, \"corps\": {\"ubisoft\": \"GAME\"},"
                + " \"update\": {\"version\": \"2.0.0.0\", \"url\": \"http://127.0.0.1/x.zip\", \"exe\": \"TordaRixV.bat\", \"args\": \"/quiet\"}}");
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            GFRDB.url = "http://127.0.0.1:" + port + "/";
            GFConfig.OnlineQuery = true;

            Assert.Null(GFRDB.CheckUpdate());
            Assert.ThrowsAny<WebException>(() => GFRDB.Query(new ATNetExeInfo("vlc.exe"), null));

            using (var server = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(Run.Stubs, "gfrdb.py") + "\" " + port + " \"" + data + "\"") { UseShellExecute = false }))
            {
                try
                {
                    for (int i = 0; i < 50 && GFRDB.CheckUpdate() == null; i++) Thread.Sleep(100);
                    Assert.Equal(new[] { "2.0.0.0", "http://127.0.0.1/x.zip", "TordaRixV.bat", "/quiet" }, GFRDB.CheckUpdate());
                    Assert.Equal(AT_NET_GROUP_TYPE.STREAM, GFRDB.Query(new ATNetExeInfo("VLC.exe", @"C:\VLC\VLC.exe"), null));
                    Assert.Equal(AT_NET_GROUP_TYPE.GAME, GFRDB.Query(new ATNetExeInfo("acu.exe"), "Ubisoft "));
                    Assert.Null(GFRDB.Query(new ATNetExeInfo("notepad.exe"), null));

                    GFConfig.OnlineQuery = false;
                    Assert.Null(GFRDB.Query(new ATNetExeInfo("vlc.exe"), null));
                }
                finally
                {
                    GFConfig.OnlineQuery = true;
                    server.Kill();
                }
            }
        }
    }
}
