using System.IO;

using ASF900VersionUp.Utilities.CommonUnit;

namespace ASF900VersionUp.Utilities {
	/// <summary>
	/// データベースのV4へのバージョンアップ(psql)
	/// </summary>
	public class updateRdbV4 {
		private readonly string baseDir;

		/// <param name="baseDir">sql フォルダ(バージョンアップスクリプト)のあるフォルダ</param>
		public updateRdbV4(string baseDir) {
			this.baseDir = baseDir;
		}

		//DBに接続できるか確認
		public bool CheckConnection(out string message) {
			string output;
			return Utility.Instance.pgCommandExec("psql", "-d postgres -c \"SELECT 1\"", baseDir, out output, out message);
		}

		public bool updateBRK(out string message) {
			return update("brk", out message);
		}

		public bool updateMM(out string message) {
			return update("mm", out message);
		}

		public bool updateOMM(out string message) {
			return update("omm", out message);
		}

		//sql/<db>_v4.sql を実行。失敗時は psql のエラー
		private bool update(string dbName, out string message) {
			string output;
			string script = Path.Combine(baseDir, "sql", dbName + "_v4.sql");
			return Utility.Instance.pgCommandExec("psql", "-d " + dbName + " -v ON_ERROR_STOP=1 -f \"" + script + "\"",
				baseDir, out output, out message);
		}
	}
}
