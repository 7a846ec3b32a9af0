/*
 * Shows the three step labels on the main page; after the XAML loads, a line break and a localized
 * step name from the resources are appended to each, while MainWindow sets the step colors.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using ASF900VersionUp;
using ASF900VersionUp.Utilities.CommonUnit;

namespace ASF900VersionUp.PageView
{
    /// <summary>
    /// UCMainPageView.xaml の相互作用ロジック
    /// </summary>
    /// 
    public partial class UCMainPageView : UserControl {

        public UCMainPageView() {
            InitializeComponent();
            stepLabelDisp();
        }

        //各Stepの処理名
        private void stepLabelDisp() {
            // The text is appended, so the XAML label stays as the first line.
            txtStep1.Text = txtStep1.Text + Environment.NewLine + " " + Properties.Resources.stpMsg00011;
            txtStep2.Text = txtStep2.Text + Environment.NewLine + " " + Properties.Resources.stpMsg00021;
            txtStep3.Text = txtStep3.Text + Environment.NewLine + " " + Properties.Resources.stpMsg00031;
        }

    }
}
