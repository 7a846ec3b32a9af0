using System;
using System.Diagnostics;

namespace ASF900VersionUp.Utilities.CommonUnit {
	/// <summary>
	/// 共通処理
	/// </summary>
	public class Utility {
		public static Utility Instance { get; } = new Utility();

		// 引き継いだサーバ情報
		public string BrokerIpAddress { get; private set; } = string.Empty;
		public string BrokerMacAddress { get; private set; } = string.Empty;
		public string FaceMatchIpAddress { get; private set; } = string.Empty;
		public string FaceMatchMacAddress { get; private set; } = string.Empty;
		public bool MasterMode { get; private set; }

		/// <summary>
		/// サーバ情報の保持
		/// </summary>
		public void easyServerInfoSave(string brkIp, string brkMac, string fmIp, string fmMac, bool master) {
			BrokerIpAddress = brkIp;
			BrokerMacAddress = brkMac;
			FaceMatchIpAddress = fmIp;
			FaceMatchMacAddress = fmMac;
			MasterMode = master;
		}

		/// <summary>
		/// PostgreSQLのクライアント(pg_dump, psql)をユーザ postgres で実行する
		/// パスワードは入力させず、PGPASSWORD か pgpass から取る
		/// </summary>
		/// <returns>終了コード0で成功</returns>
		public bool pgCommandExec(string command, string arguments, string workDir, out string output, out string error) {
			output = string.Empty;
			error = string.Empty;
			try {
				Process p = new Process();
				p.StartInfo.FileName = command;
				p.StartInfo.Arguments = "-U postgres -w " + arguments;
				p.StartInfo.WorkingDirectory = workDir;
				p.StartInfo.UseShellExecute = false;
				p.StartInfo.RedirectStandardOutput = true;
				p.StartInfo.RedirectStandardError = true;
				p.StartInfo.CreateNoWindow = true;

				p.Start();
				output = p.StandardOutput.ReadToEnd();
				error = p.StandardError.ReadToEnd();
				p.WaitForExit();
				return p.ExitCode == 0;
			} catch (Exception ex) {
				error = ex.Message;
				return false;
			}
		}
	}
}
