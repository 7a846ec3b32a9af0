/*
 * Builds the main page control, then appends a resource-supplied second line to each of three step
 * text blocks.
 */
using System.Windows;
using System.Windows.Controls;

/// <summary>
/// メイン画面のコード
/// </summary>
namespace ASF900BackupTool.PageView
{
	/// <summary>
	/// UCMainPageViewについて説明します。
	/// </summary>
	public partial class UCMainPageView : UserControl
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public UCMainPageView()
		{
			InitializeComponent();
			// Must follow InitializeComponent, which creates the txtStep elements this method
			// writes to.
			stepLabelDisp();
		}

		/// <summary>
		/// バックアップ・リストア処理のラベル文字表示
		/// </summary>
		private void stepLabelDisp()
		{
			// Appending keeps the markup text as the first line; each extra call would append
			// another line.
			txtStep1.Text += System.Environment.NewLine + " " + Properties.Resources.stpMsg00011;
			txtStep2.Text += System.Environment.NewLine + " " + Properties.Resources.stpMsg00021;
			txtStep3.Text += System.Environment.NewLine + " " + Properties.Resources.stpMsg00031;		
		}
	}
}
