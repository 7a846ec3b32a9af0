using System.Windows.Controls;

namespace ASF900VersionUp.PageView {
	/// <summary>
	/// UCLicenseRegist.xaml の相互作用ロジック
	/// </summary>
	public partial class UCLicenseRegist : UserControl {
		public UCLicenseRegist() {
			InitializeComponent();
		}
	}
}
