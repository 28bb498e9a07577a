using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    public class GcNotifyTests
    {
        static readonly string Installed = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
            "BRIVERIA", "GamingCenterLib", "C6E437.dll");

        static string[] Gcnotify(string args)
        {
            var log = Run.TempFile();
            Run.Program("gcnotify.exe", args, new Dictionary<string, string> { ["USER32_BROADCAST_LOG"] = log });
            var lines = File.Exists(log) ? File.ReadAllLines(log) : new string[0];
            File.Delete(log);
            return lines;
        }

        [Fact]
        public void InstallCopiesOnceAndUninstallRemoves()
        {
            Gcnotify("/uninstall");
            Assert.Equal(new[] { "NOTIFY_GC_INSTALL 13034551" }, Gcnotify("/install"));
            Assert.True(File.Exists(Installed));
            Assert.Empty(Gcnotify("/install"));
            Assert.Equal(new[] { "NOTIFY_GC_UNINSTALL 13034551" }, Gcnotify("/uninstall"));
            Assert.False(File.Exists(Installed));
        }

        [Fact]
        public void ModeMessagesAreBroadcastInOrder()
        {
            Assert.Equal(new[] { "NOTIFY_GC_MODELISTCHANGE 13034551", "NOTIFY_GC_MODECHANGE 13034551" },
                Gcnotify("/modelistchange /unknown /modechange"));
        }
    }

    public class UninstallerTests
    {
        const string Key = @"SOFTWARE\WOW6432Node\BRIVERIA\TordaRix IV";

        static string Uninstall()
        {
            var log = Run.TempFile();
            Run.Program("TordaRixuninstall.exe", "", new Dictionary<string, string> { ["MSIEXEC_LOG"] = log });
            var text = File.Exists(log) ? File.ReadAllText(log).Trim() : "";
            File.Delete(log);
            return text;
        }

        [Fact]
        public void RunsMsiexecWithTheRegisteredGuid()
        {
            using (var key = Registry.LocalMachine.CreateSubKey(Key))
                key.SetValue("GUID", "{0A1B2C3D-1111-2222-3333-444455556666}");
            try
            {
                Assert.Equal("msiexec.exe /quiet /norestart /uninstall {0A1B2C3D-1111-2222-3333-444455556666}", Uninstall());
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(Key);
            }
        }

        [Fact]
        public void DoesNothingWithoutTheKey()
        {
            Assert.Equal("", Uninstall());
        }
    }
}
