/*
 * Tests the version-up tool. They cover the install table read from InstallTable.tsv by mode and
 * language, external programs judged by their exit code, the version 4 database upgrade on the
 * local PostgreSQL server, directory renames and the package folder lookup. The database tests
 * recreate the brk and mm databases through TestDatabase, and the upgrade test also recreates omm.
 * These tests therefore depend on the same server state. One test moves InstallTable.tsv away from
 * the application folder and puts it back afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Xunit;

using ASF900VersionUp.Utilities;
using ASF900VersionUp.Utilities.FileUnit;
using ASF900VersionUp.Utilities.SystemUnit;

namespace Tools.Tests
{
    public class VersionUpToolTests
    {
        // installTableSet, then installTableGet from row 0 until it gives false: "ENVIRONMENT INSTALL_NAME PROCESS_MESSAGE" per row
        private static List<string> installRows(bool master, string lang)
        {
            DataTable table = new DataTable();
            InstallStart.Instance.installTableRegist(table);
            string message = "";
            Assert.True(InstallStart.Instance.installTableSet(table, master, lang, ref message), message);

            List<string> rows = new List<string>();
            string environment = "", file = "", pattern = "", process = "", name = "", start = "", end = "", error = "";
            // Reading stops at the first index where installTableGet returns false. The count
            // check below then shows that every table row was read before that point.
            for (short index = 0; InstallStart.Instance.installTableGet(table, index, ref environment, ref file, ref pattern,
                ref process, ref name, ref start, ref end, ref error); index++)
            {
                Assert.NotEqual("", file);
                rows.Add(environment + " " + name + " " + process);
            }
            Assert.Equal(table.Rows.Count, rows.Count);
            return rows;
        }

        [Fact]
        public void InstallTableHoldsTheV4PackagesOfTheRunsModeAndLanguage()
        {
            // Master mode lists Broker and the other mode leaves it out. Japanese changes only the
            // process message, not the environment or the package name.
            Assert.Equal(new[] { "Middleware PostgreSQL Middleware install", "Application Broker Application install",
                "Application FaceMatch Application install" }, installRows(true, "en-us"));
            Assert.Equal(new[] { "Middleware PostgreSQL Middleware install", "Application FaceMatch Application install" },
                installRows(false, "en-us"));
            Assert.Equal(new[] { "Middleware PostgreSQL ミドルウェアのインストール", "Application Broker アプリケーションのインストール",
                "Application FaceMatch アプリケーションのインストール" }, installRows(true, "ja-jp"));
        }

        [Fact]
        public void MissingInstallTableFailsWithAMessage()
        {
            string file = Path.Combine(AppContext.BaseDirectory, "InstallTable.tsv");
            // The file is moved aside so that installTableSet cannot find it. The finally block
            // restores it, so other tests that load the table still find it.
            File.Move(file, file + ".aside");
            try
            {
                string message = "";
                Assert.False(InstallStart.Instance.installTableSet(new DataTable(), true, "en-us", ref message));
                Assert.Contains("InstallTable.tsv", message);
            }
            finally
            {
                File.Move(file + ".aside", file);
            }
        }

        [Fact]
        public void ProgramInstallSucceedsOnlyOnExitCodeZero()
        {
            string message = "";
            Assert.True(InstallStart.Instance.ProgramInstall("/bin/sh", "-c \"exit 0\"", ref message), message);

            // A nonzero exit code must fail, and the message must report the code, here 3.
            Assert.False(InstallStart.Instance.ProgramInstall("/bin/sh", "-c \"exit 3\"", ref message));
            Assert.Contains("3", message);

            // The message is reset so that the check below shows this call wrote its own message.
            // The program path sits in a new empty folder, so the file does not exist.
            message = "";
            Assert.False(InstallStart.Instance.ProgramInstall(Path.Combine(TestDatabase.NewFolder(), "setup.exe"), "", ref message));
            Assert.NotEqual("", message);
        }

        [Fact]
        public void DatabaseUpgradeRecordsVersion4AndCanRunTwice()
        {
            foreach (string db in new[] { "brk", "mm", "omm" })
            {
                TestDatabase.Create(db, "");
            }
            // updateRdbV4 takes the folder that holds the upgrade scripts, here the application
            // folder.
            updateRdbV4 updateRdb = new updateRdbV4(AppContext.BaseDirectory);
            string message;
            Assert.True(updateRdb.CheckConnection(out message), message);

            // A second pass shows the upgrade can run again on already upgraded databases.
            for (int run = 0; run < 2; run++)
            {
                Assert.True(updateRdb.updateBRK(out message), message);
                Assert.True(updateRdb.updateMM(out message), message);
                Assert.True(updateRdb.updateOMM(out message), message);
            }
            foreach (string db in new[] { "brk", "mm", "omm" })
            {
                // string_agg joins every db_version row with commas. A duplicate row from the
                // second pass would give "4,4", so "4" means exactly one row.
                Assert.Equal("4", TestDatabase.Query(db, "SELECT string_agg(version::text, ',') FROM db_version"));
            }
        }

        [Fact]
        public void UpgradeWithoutTheScriptsFailsWithPsqlsMessage()
        {
            TestDatabase.Create("mm", "");
            string message;

            // A new empty folder has no mm_v4.sql, so the upgrade must fail and name the missing
            // script in its message.
            Assert.False(new updateRdbV4(TestDatabase.NewFolder()).updateMM(out message));
            Assert.Contains("mm_v4.sql", message);
        }

        [Fact]
        public void DirectoryRenameMovesTheFolderButNotOntoAnother()
        {
            string root = TestDatabase.NewFolder();
            string src = Path.Combine(root, "ASF900");
            string dst = Path.Combine(root, "ASF900_V3_Backup");
            Directory.CreateDirectory(Path.Combine(src, "img"));

            Assert.True(FileUtility.Instance.DirectoryRename(src, dst));
            Assert.False(Directory.Exists(src));
            Assert.True(Directory.Exists(Path.Combine(dst, "img")));

            // With the destination already present, the rename must refuse and leave the
            // destination's contents in place. A missing source must also fail.
            Directory.CreateDirectory(src);
            Assert.False(FileUtility.Instance.DirectoryRename(src, dst));
            Assert.False(FileUtility.Instance.DirectoryRename(Path.Combine(root, "missing"), Path.Combine(root, "other")));
            Assert.True(Directory.Exists(Path.Combine(dst, "img")));
        }

        [Fact]
        public void PackagesAreTakenFromTheFolderAboveTheApplication()
        {
            // The expected path ends with a directory separator, matching what ParentDirectoryGet
            // returns.
            Assert.Equal(Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..")) + Path.DirectorySeparatorChar,
                FileUtility.Instance.ParentDirectoryGet());
        }
    }
}
