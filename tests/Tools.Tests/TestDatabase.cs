/*
 * Creates, queries and drops local PostgreSQL databases by running psql through the backup tool's
 * utility, and makes unique empty temp folders. Create first drops any database of that name,
 * forcing off its connections, then recreates it and runs the setup SQL only when some is given. A
 * failing psql call fails the test, showing psql's error output.
 */
using System;
using System.IO;
using Xunit;

using ASF900BackupTool.Utilities.CommonUnit;

namespace Tools.Tests
{
    /// <summary>
    /// Fresh databases in the local PostgreSQL server, and empty folders.
    /// </summary>
    internal static class TestDatabase
    {
        public static void Create(string name, string sql)
        {
            psql("postgres", "DROP DATABASE IF EXISTS " + name + " WITH (FORCE)");
            psql("postgres", "CREATE DATABASE " + name);
            if (sql != "")
            {
                psql(name, sql);
            }
        }

        public static string Query(string database, string sql)
        {
            return psql(database, sql).Trim();
        }

        public static string NewFolder()
        {
            string path = Path.Combine(Path.GetTempPath(), "tools-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        private static string psql(string database, string sql)
        {
            string output, error;
            // With -A and -t, psql prints bare unaligned values with no header or row count, so
            // Query returns plain text such as "4". With ON_ERROR_STOP, the first failing
            // statement ends psql with an error.
            Assert.True(Utility.Instance.pgCommandExec("psql", "-v ON_ERROR_STOP=1 -A -t -d " + database + " -c \"" + sql + "\"",
                null, out output, out error), error);
            return output;
        }
    }
}
