using System.Windows;

namespace ASF900VersionUp.SubWindows {
	/// <summary>
	/// 処理中メッセージ画面
	/// </summary>
	public partial class ProcessMessageWindow : Window {
		/// <param name="message">表示するメッセージ</param>
		/// <param name="okButton">OKボタンを表示する</param>
		/// <param name="cancelButton">キャンセルボタンを表示する</param>
		public ProcessMessageWindow(string message, bool okButton, bool cancelButton) {
			InitializeComponent();
			tbkMessage.Text = message;
			btnOk.Visibility = okButton ? Visibility.Visible : Visibility.Collapsed;
			btnCancel.Visibility = cancelButton ? Visibility.Visible : Visibility.Collapsed;
		}

		private void btnOk_Click(object sender, RoutedEventArgs e) {
			DialogResult = true;
		}

		private void btnCancel_Click(object sender, RoutedEventArgs e) {
			DialogResult = false;
		}
	}
}
