/*
 * Install progress page that re-raises its Next button click as the bubbling InstallToNext routed
 * event, so a containing element can react without touching the button.
 */
using System.Windows;
using System.Windows.Controls;

namespace ASF900BackupTool.PageView
{
    /// <summary>
    /// UCMiddleInstallPageView.xaml の相互作用ロジック
    /// </summary>
    public partial class UCMiddleInstallPageView : UserControl
    {
        //ルーテッドイベント
        // Install次へ ボタン クリック時.
        public static readonly RoutedEvent InstallToNextEvent =
            EventManager.RegisterRoutedEvent("InstallToNext", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UCMiddleInstallPageView)); 
        /// <summary>
        /// CLR event wrapper that lets handlers be attached, in XAML or in code, by the name
        /// InstallToNext.
        /// </summary>
        public event RoutedEventHandler InstallToNext
        {
            add { AddHandler(InstallToNextEvent, value); }
            remove { RemoveHandler(InstallToNextEvent, value); }
        }

        public UCMiddleInstallPageView()
        {
            InitializeComponent();
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            //Install次へボタン
            RoutedEventArgs args = new RoutedEventArgs(UCMiddleInstallPageView.InstallToNextEvent);
            // Raised from this control, the event then bubbles up through its ancestors.
            RaiseEvent(args);
        }
    }
}
