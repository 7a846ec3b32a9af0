using ASF900BackupTool.Utilities.CommonUnit;

namespace ASF900BackupTool.Utilities.ConsoleUnit
{
    /// <summary>
    /// データベースのバックアップ(pg_dump)
    /// </summary>
    public class InitRdb
    {
        private readonly string baseDir;

        /// <param name="baseDir">pg_dump を実行するフォルダ</param>
        public InitRdb(string baseDir)
        {
            this.baseDir = baseDir;
        }

        public bool dumpBRK(string backupPath, out string message)
        {
            return dump("brk", backupPath, out message);
        }

        public bool dumpMM(string backupPath, out string message)
        {
            return dump("mm", backupPath, out message);
        }

        public bool dumpOMM(string backupPath, out string message)
        {
            return dump("omm", backupPath, out message);
        }

        /// <summary>
        /// データベースをカスタム形式で backupPath + "データベース名.backup" に出力
        /// </summary>
        /// <param name="message">失敗時は pg_dump のエラー</param>
        private bool dump(string dbName, string backupPath, out string message)
        {
            string output;
            return Utility.Instance.pgCommandExec("pg_dump",
                "-F c -f \"" + backupPath + dbName + ".backup\" " + dbName, baseDir, out output, out message);
        }
    }
}
