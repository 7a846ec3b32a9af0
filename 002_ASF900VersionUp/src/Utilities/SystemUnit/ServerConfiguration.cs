using System;

namespace ASF900VersionUp.Utilities.SystemUnit {
	/// <summary>
	/// サーバ構成情報
	/// </summary>
	public class ServerConfiguration {
		public static ServerConfiguration Instance { get; } = new ServerConfiguration();

		/// <summary>
		/// Broker と FaceMatch のサーバ情報をサーバ情報テーブルに登録
		/// </summary>
		public bool serverConfigurationSet(string bIp, string bMac, string fIp, string fMac, bool master, ref string message) {
			try {
				MainWindow.brkServerInfoTable.Rows[0]["IP_ADDRESS"] = bIp;
				MainWindow.brkServerInfoTable.Rows[0]["MAC_ADDRESS"] = bMac;
				MainWindow.fmServerInfoTable.Rows[0]["IP_ADDRESS"] = fIp;
				MainWindow.fmServerInfoTable.Rows[0]["MAC_ADDRESS"] = fMac;
				return true;
			} catch (Exception ex) {
				message = ex.Message;
				return false;
			}
		}
	}
}
