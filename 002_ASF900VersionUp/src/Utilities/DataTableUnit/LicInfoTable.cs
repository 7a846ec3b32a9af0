using System.Data;

namespace ASF900VersionUp.Utilities.DataTableUnit {
	/// <summary>
	/// ライセンス情報テーブル
	/// </summary>
	public class LicInfoTable {
		public static LicInfoTable Instance { get; } = new LicInfoTable();

		/// <summary>
		/// ライセンス一覧の列定義
		/// </summary>
		public void licTableRegist(DataTable table) {
			table.Columns.Add("LICENSE_KEY", typeof(string));
			table.Columns.Add("LICENSE_NAME", typeof(string));
		}

		/// <summary>
		/// ライセンス情報(サーバ)の列定義
		/// </summary>
		public void licInfoTableRegist(DataTable table) {
			table.Columns.Add("IP_ADDRESS", typeof(string));
			table.Columns.Add("MAC_ADDRESS", typeof(string));
		}
	}
}
