using System;

using ASF900VersionUp.Utilities.CommonUnit;

namespace ASF900VersionUp.Utilities {
	/// <summary>
	/// ライセンス管理
	/// </summary>
	public class LicenseManagement {
		public static LicenseManagement Instance { get; } = new LicenseManagement();

		/// <summary>
		/// ライセンス一覧をDB(mm)から MainWindow.licTable に読み込む
		/// </summary>
		/// <param name="ip">DBサーバのIPアドレス</param>
		public bool licenseLoadFromDB(string ip, ref string message) {
			string output;
			string error;
			if (!Utility.Instance.pgCommandExec("psql",
				"-h " + ip + " -d mm -A -t -c \"SELECT license_key, license_name FROM license\"",
				AppDomain.CurrentDomain.BaseDirectory, out output, out error)) {
				message = error;
				return false;
			}

			MainWindow.licTable.Clear();
			foreach (string line in output.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)) {
				string[] fields = line.Split('|');
				MainWindow.licTable.Rows.Add(fields[0], fields[1]);
			}
			return true;
		}
	}
}
