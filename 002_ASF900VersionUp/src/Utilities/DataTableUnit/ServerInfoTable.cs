using System.Data;

namespace ASF900VersionUp.Utilities.DataTableUnit {
	/// <summary>
	/// サーバ情報テーブル
	/// </summary>
	public class ServerInfoTable {
		public static ServerInfoTable Instance { get; } = new ServerInfoTable();

		/// <summary>
		/// 列定義
		/// </summary>
		public void serverInfoTableRegist(DataTable table) {
			table.Columns.Add("IP_ADDRESS", typeof(string));
			table.Columns.Add("MAC_ADDRESS", typeof(string));
		}

		/// <summary>
		/// 空の行を1行追加
		/// </summary>
		public void serverInfoTableAdd(DataTable table) {
			table.Rows.Add(table.NewRow());
		}
	}
}
