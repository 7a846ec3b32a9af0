using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;

using ASF900VersionUp.Utilities.CommonUnit;

namespace ASF900VersionUp.Utilities.SystemUnit {
	/// <summary>
	/// インストール情報と PostgreSQL の設定
	/// </summary>
	public class InstallStart {
		public static InstallStart Instance { get; } = new InstallStart();

		// インストール情報ファイル(アプリケーションフォルダ)
		private const string INSTALL_TABLE_FILE = "InstallTable.tsv";

		// 列の並びは InstallTable.tsv の3列目以降と同じ
		private static readonly string[] installColumns =
		{
			"ENVIRONMENT", "INSTALL_FILE", "INSTALL_PATTERN", "PROCESS_MESSAGE",
			"INSTALL_NAME", "START_MESSAGE", "END_MESSAGE", "ERROR_MESSAGE"
		};

		/// <summary>
		/// インストール情報テーブルの列定義
		/// </summary>
		public void installTableRegist(DataTable table) {
			foreach (string column in installColumns) {
				table.Columns.Add(column, typeof(string));
			}
		}

		/// <summary>
		/// InstallTable.tsv からインストール情報を読み込む
		/// 1行目は見出し、各行は LANG, MASTER_ONLY(1/0), 以降インストール情報の8列
		/// </summary>
		/// <param name="master">false の場合、マスタ専用の行は除く</param>
		/// <param name="lang">この言語の行だけ読む</param>
		public bool installTableSet(DataTable table, bool master, string lang, ref string message) {
			try {
				table.Clear();
				string[] lines = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, INSTALL_TABLE_FILE));
				foreach (string line in lines.Skip(1)) {
					string[] fields = line.Split('\t');
					if (fields[0] != lang || (fields[1] == "1" && !master)) {
						continue;
					}
					DataRow row = table.NewRow();
					for (int i = 0; i < installColumns.Length; i++) {
						row[i] = fields[i + 2];
					}
					table.Rows.Add(row);
				}
				return true;
			} catch (Exception ex) {
				message = ex.Message;
				return false;
			}
		}

		/// <summary>
		/// インストール情報テーブルの index 行目を取り出す
		/// </summary>
		/// <returns>最終行を過ぎたら false</returns>
		public bool installTableGet(DataTable table, short index,
				ref string environment, ref string installFile, ref string installPattern, ref string processMessage,
				ref string installName, ref string startMessage, ref string endMessage, ref string errorMessage) {
			if (index >= table.Rows.Count) {
				return false;
			}
			DataRow row = table.Rows[index];
			environment = (string)row["ENVIRONMENT"];
			installFile = (string)row["INSTALL_FILE"];
			installPattern = (string)row["INSTALL_PATTERN"];
			processMessage = (string)row["PROCESS_MESSAGE"];
			installName = (string)row["INSTALL_NAME"];
			startMessage = (string)row["START_MESSAGE"];
			endMessage = (string)row["END_MESSAGE"];
			errorMessage = (string)row["ERROR_MESSAGE"];
			return true;
		}

		/// <summary>
		/// インストーラを引数 pattern で実行し、終了を待つ
		/// </summary>
		/// <returns>終了コード0で成功</returns>
		public bool ProgramInstall(string file, string pattern, ref string message) {
			try {
				Process p = new Process();
				p.StartInfo.FileName = file;
				p.StartInfo.Arguments = pattern;
				p.StartInfo.UseShellExecute = false;
				p.Start();
				p.WaitForExit();
				if (p.ExitCode != 0) {
					message = "exit code " + p.ExitCode;
					return false;
				}
				return true;
			} catch (Exception ex) {
				message = ex.Message;
				return false;
			}
		}

		/// <summary>
		/// PostgreSQL を全アドレスで待ち受けるよう設定
		/// </summary>
		public bool postgreConfigAppend() {
			string output;
			string error;
			return Utility.Instance.pgCommandExec("psql", "-c \"ALTER SYSTEM SET listen_addresses = '*'\"",
				AppDomain.CurrentDomain.BaseDirectory, out output, out error);
		}

		/// <summary>
		/// PostgreSQL サービス(名前が postgresql で始まる)の再起動
		/// </summary>
		public bool postgreRestart() {
			try {
				ServiceController service = ServiceController.GetServices()
					.FirstOrDefault(s => s.ServiceName.StartsWith("postgresql", StringComparison.OrdinalIgnoreCase));
				if (service == null) {
					return false;
				}
				if (service.Status != ServiceControllerStatus.Stopped) {
					service.Stop();
					service.WaitForStatus(ServiceControllerStatus.Stopped);
				}
				service.Start();
				service.WaitForStatus(ServiceControllerStatus.Running);
				return true;
			} catch (Exception ex) {
				Console.WriteLine("postgreRestart: " + ex.Message);
				return false;
			}
		}
	}
}
