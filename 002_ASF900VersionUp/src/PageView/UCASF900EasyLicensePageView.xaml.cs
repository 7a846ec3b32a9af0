using System;
using System.ServiceProcess;
using System.Windows;
using System.Windows.Controls;

namespace ASF900VersionUp.PageView {
	/// <summary>
	/// UCASF900EasyLicensePageView.xaml の相互作用ロジック
	/// </summary>
	public partial class UCASF900EasyLicensePageView : UserControl {
		//PPSサービス名
		private const string PPS_SERVICE_NAME = "PPSService";
		//PPSサービス起動の待ち時間
		private static readonly TimeSpan PPS_START_WAIT = TimeSpan.FromSeconds(60);

		public UCASF900EasyLicensePageView() {
			InitializeComponent();
		}

		//PPSサービスが動いていなければ起動して、起動を待つ
		public void PPSserviceStartCheck() {
			try {
				using (ServiceController service = new ServiceController(PPS_SERVICE_NAME)) {
					if (service.Status != ServiceControllerStatus.Running) {
						service.Start();
						service.WaitForStatus(ServiceControllerStatus.Running, PPS_START_WAIT);
					}
				}
			} catch (Exception ex) {
				MessageBox.Show(PPS_SERVICE_NAME + ": " + ex.Message, Properties.Resources.dmsg0040, MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}
	}
}
