using System.Windows.Controls;

namespace ASF900BackupTool.PageView
{
    /// <summary>
    /// UCASF900EasyLicensePageView.xaml の相互作用ロジック
    /// </summary>
    public partial class UCASF900EasyLicensePageView : UserControl
    {
        public UCASF900EasyLicensePageView()
        {
            InitializeComponent();
        }
    }
}
