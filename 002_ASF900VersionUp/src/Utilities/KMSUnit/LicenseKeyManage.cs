using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace ASF900VersionUp.Utilities.KMSUnit {
	/// <summary>
	/// ライセンスキー管理
	/// </summary>
	public class LicenseKeyManage {
		public static LicenseKeyManage Instance { get; } = new LicenseKeyManage();

		public string IPaddressInfo { get; private set; } = string.Empty;
		public string MACaddressInfo { get; private set; } = string.Empty;

		/// <summary>
		/// このPCのネットワーク情報(IPv4アドレス、MACアドレス)を取得
		/// 稼働中でループバック以外の最初のインタフェースを使う
		/// </summary>
		/// <returns>見つからない場合 false</returns>
		public bool getNetworkInfoByPc() {
			foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces()) {
				if (nic.OperationalStatus != OperationalStatus.Up || nic.NetworkInterfaceType == NetworkInterfaceType.Loopback) {
					continue;
				}
				UnicastIPAddressInformation ipv4 = nic.GetIPProperties().UnicastAddresses
					.FirstOrDefault(a => a.Address.AddressFamily == AddressFamily.InterNetwork);
				if (ipv4 == null) {
					continue;
				}
				IPaddressInfo = ipv4.Address.ToString();
				MACaddressInfo = string.Join("-", nic.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")));
				return true;
			}
			return false;
		}
	}
}
