using System.Windows;
using System.Windows.Controls;

namespace ASF900VersionUp.PageView {
	/// <summary>
	/// UCStartPageView.xaml の相互作用ロジック
	/// </summary>
	public partial class UCStartPageView : UserControl {
		//ルーテッドイベント
		// Step1次へ ボタン クリック時.
		public static readonly RoutedEvent Step1NextEvent =
			EventManager.RegisterRoutedEvent("Step1Next", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UCStartPageView));
		public event RoutedEventHandler Step1Next {
			add { AddHandler(Step1NextEvent, value); }
			remove { RemoveHandler(Step1NextEvent, value); }
		}

		public UCStartPageView() {
			InitializeComponent();
		}

		private void btnNext_Click(object sender, RoutedEventArgs e) {
			//バックアップフォルダを渡して次へ
			MainWindow.strBackupDirPath = txtBackupDirPath.Text;
			RaiseEvent(new RoutedEventArgs(UCStartPageView.Step1NextEvent));
		}
	}
}
