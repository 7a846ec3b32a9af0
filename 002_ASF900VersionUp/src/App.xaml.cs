using System.Windows;

namespace ASF900VersionUp {
	/// <summary>
	/// App.xaml の相互作用ロジック
	/// </summary>
	public partial class App : Application {
	}
}
