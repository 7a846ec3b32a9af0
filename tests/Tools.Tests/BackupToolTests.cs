using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Xunit;

using ASF900BackupTool.Utilities.CommonUnit;
using ASF900BackupTool.Utilities.ConsoleUnit;
using ASF900BackupTool.Utilities.KMSUnit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tools.Tests
{
    public class BackupToolTests
    {
        [Fact]
        public void BackupJobDumpsTheThreeDatabasesRestorably()
        {
            foreach (string db in new[] { "brk", "mm", "omm" })
            {
                TestDatabase.Create(db, "CREATE TABLE backup_probe (v int); INSERT INTO backup_probe VALUES (1);");
            }
            string backupPath = TestDatabase.NewFolder() + Path.DirectorySeparatorChar;
            InitRdb rdb = new InitRdb(AppContext.BaseDirectory);
            string message;

            Assert.True(rdb.dumpBRK(backupPath, out message), message);
            Assert.True(rdb.dumpMM(backupPath, out message), message);
            Assert.True(rdb.dumpOMM(backupPath, out message), message);

            foreach (string db in new[] { "brk", "mm", "omm" })
            {
                string list, error;
                Assert.True(Utility.Instance.pgCommandExec("pg_restore", "--list \"" + backupPath + db + ".backup\"",
                    backupPath, out list, out error), error);
                Assert.Contains("TABLE public backup_probe", list);
            }
        }

        [Fact]
        public void DumpIntoAMissingFolderFailsWithPgDumpsMessage()
        {
            TestDatabase.Create("mm", "");
            string missing = Path.Combine(TestDatabase.NewFolder(), "missing") + Path.DirectorySeparatorChar;
            string message;

            Assert.False(new InitRdb(AppContext.BaseDirectory).dumpMM(missing, out message));
            Assert.Contains("pg_dump", message);
            Assert.Contains(missing, message);
        }

        [Fact]
        public void StartFindsThisPcsAddressAndMac()
        {
            Assert.True(LicenseKeyManage.Instance.getNetworkInfoByPc());

            IPAddress ip = IPAddress.Parse(LicenseKeyManage.Instance.IPaddressInfo);
            Assert.Equal(AddressFamily.InterNetwork, ip.AddressFamily);
            Assert.False(IPAddress.IsLoopback(ip));
            Assert.Matches(new Regex("^([0-9A-F]{2}-){5}[0-9A-F]{2}$"), LicenseKeyManage.Instance.MACaddressInfo);
        }
    }
}
