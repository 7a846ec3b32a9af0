/*
 * Drives a three-step wizard window that backs up server data into a folder the user chose. The
 * constructor copies saved network settings into static fields, clears the stored settings, builds
 * the data tables and shows the start page. When the step-one Next handler finds that the backup
 * folder exists, it switches to the progress page and starts a BackgroundWorker. The worker's
 * DoWork runs the database dumps and robocopy steps in a fixed order, and each step writes a log
 * line through the UI dispatcher and advances the progress bar. The completion handler reads the
 * shared bProgInstallResult flag to show or hide the Next button, and a later handler moves on to
 * the license page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.ComponentModel;
using System.IO;
using System.Threading;

using ASF900BackupTool.SubWindows;
using ASF900BackupTool.Utilities;
using ASF900BackupTool.Utilities.DataTableUnit;
using ASF900BackupTool.Utilities.SystemUnit;
using ASF900BackupTool.Utilities.KMSUnit;
using ASF900BackupTool.Utilities.ConsoleUnit;
using ASF900BackupTool.Utilities.WebAPIUnit;
using ASF900BackupTool.Utilities.CommonUnit;
using ASF900BackupTool.ClassData.LicenseClass;
using System.Data;

namespace ASF900BackupTool
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        #region 画面制御用
        public static bool DBG_PAGEDSP = true;    //画面表示デバッグ用 true:通常 false:強制表示
        #endregion

        #region アプリケーション共通情報
        /// <summary>
        /// Loaded from settings in the constructor. When true, the BRK dump runs and the broker
        /// address is replaced by the FaceMatch address.
        /// </summary>
        public static bool bMasterMode = true;      //マスタモード
        /// <summary>
        /// When true, each folder step in programInstallStart moves the source folder instead of
        /// copying it, and robocopy's output is not logged.
        /// </summary>
        public static bool bBackupMode = true;      //バックアップモード(バックアップ:true リストア:false)
        public static bool bInstallStart = false;
        public static string strMPRID = string.Empty;
        public static string strLang = "en-us";
        public static string strBrokerIpAddress = string.Empty;      //Brokerの情報    
        public static string strBrokerMacAddress = string.Empty;
        /// <summary>
        /// Replaced by getLocalServerInfo whenever the PC network lookup succeeds; otherwise the
        /// value from settings stays.
        /// </summary>
        public static string strFaceMatchIpAddress = string.Empty;      //BrokerWebAPIから自サーバの情報が可視できなかった場合の情報
        public static string strFaceMatchMacAddress = string.Empty;
        public static string strMacSearchStartIpAddres = string.Empty;      //MACアドレスの探索で使用
        public static string strMacSearchEndIpAddres = string.Empty;        //MACアドレスの探索で使用
        /// <summary>
        /// Given its columns by installTableRegist and filled by installTableSet when a run starts.
        /// </summary>
        public static DataTable installTable;
        public static DataTable brkServerInfoTable;
        public static DataTable fmServerInfoTable;
        public static DataTable cameraInfoTable;

        public static int iGuidMode = -1;

        public static string strAutoInstallMain = string.Empty;
        public static string strAutoInstallSub = string.Empty;
        public static string strAutoInstallMessage = string.Empty;

        /// <summary>
        /// Must name an existing directory or ucBtnStep1Next_click refuses to start.
        /// programInstallStart appends a backslash before building target paths.
        /// </summary>
        public static string strBackupDirPath = string.Empty;            // バックアップ(リストア)先のフォルダパス
        #endregion

        #region ローカル変数
        public static DataTable licTable;
        public static DataTable licInfoTable;
        public static DataTable macTable;
        public static DataTable camListTable;
        #endregion

        #region 定数

        private const int MAX_PROGRESS_BARCNT = 10000;     // プログレスバーの最大カウント数
        private const int STT_PROGRESS_BARCNT = 10;        // プログレスバーのスタートカウント数

        #endregion
        #region 自動インストール用 ローカル変数
        // インストール情報テーブル
        private int doingBar;                        // プログレスバー状況
        /// <summary>
        /// Divisor used by doingBarPlus, set to 10 in AutoInstallStart. doingBar is clamped below
        /// it, so per-step progress tops out at 9000 before the final report of 10000.
        /// </summary>
        private int doneLimitBar;                    // 完了ステップ

        /// <summary>
        /// Recreated, with fresh handlers, on every AutoInstallStart call.
        /// </summary>
        private BackgroundWorker WorkerInstall;
        #endregion

        #region インストール開始
        /// <summary>
        /// AutoInstallStartでのインストール中の処理をBackgroundWorker用に変更(2015.08.31 Ver4.0)
        /// </summary>
        private bool bProgInstallResult = true;

        //=============================
        // パスワード入力ダイアログ処理スレッド   ※スレッドへの流しでThreadLocalから不整合発生
        private Thread thread = null;
        private bool threadStatus = false;
        /// <summary>
        /// Set by waitDispOn and closed by waitDispOff; it is null until waitDispOn has run.
        /// </summary>
        private ProcessMessageWindow MessageProc = null;
        //=============================
        #endregion

        public MainWindow()
        {
            //---------------------------------------------------
            // setting情報 引き継ぎ  ※ﾌﾟﾛｸﾞﾗﾑﾊﾞｰｼﾞｮﾝUPによりsettingがresetされるため
            bMasterMode = Properties.Settings.Default.MASTER_INSTALL;
            // These values live only in the static fields from here on, because the Reset call
            // below erases the stored settings.
            strBrokerIpAddress = Properties.Settings.Default.BROKER_IPA;
            strBrokerMacAddress = Properties.Settings.Default.BROKER_MAC;
            strFaceMatchIpAddress = Properties.Settings.Default.FACEMATCH_IPA;
            strFaceMatchMacAddress = Properties.Settings.Default.FACEMATCH_MAC;
            iGuidMode = Properties.Settings.Default.GUID_TYPE;
            // セッティング情報クリア
            Properties.Settings.Default.Reset();

            //初期化 ネットワーク情報は引継いでいる情報を使用
            Utility.Instance.easyServerInfoSave(
                strBrokerIpAddress, strBrokerMacAddress,
                strFaceMatchIpAddress, strFaceMatchMacAddress,
                bMasterMode);

            // The tables are built first; getLocalServerInfo may then replace the FaceMatch
            // address read from settings with the one detected on this PC.
            MainDataTableInit();
            getLocalServerInfo();             // 内部保持している情報の初期化

            // Runs after getLocalServerInfo, so in master mode the broker address becomes the
            // detected address when detection succeeded. easyServerInfoSave above was already
            // called with the settings values.
            if (bMasterMode)
            {
                strBrokerIpAddress = strFaceMatchIpAddress;
                strBrokerMacAddress = strFaceMatchMacAddress;
            }

            // InitializeComponent creates the page controls, so StartPageView, which sets their
            // visibility, has to come after it.
            InitializeComponent();

            StartPageView();

        }

        /// <summary>
        /// インストール情報のテーブルの初期化
        /// </summary>
        private void MainDataTableInit()
        {
            //  ドキュメント、パッケージ共通
            installTable = new DataTable();
            InstallStart.Instance.installTableRegist(installTable);
            //  Broker Server 情報テーブル
            brkServerInfoTable = new DataTable();
            ServerInfoTable.Instance.serverInfoTableRegist(brkServerInfoTable);
            // Both server tables go through the same register-then-add pair of calls but stay
            // separate instances.
            ServerInfoTable.Instance.serverInfoTableAdd(brkServerInfoTable);
            //  FaceMatch Server 情報テーブル
            fmServerInfoTable = new DataTable();
            ServerInfoTable.Instance.serverInfoTableRegist(fmServerInfoTable);
            ServerInfoTable.Instance.serverInfoTableAdd(fmServerInfoTable);

            //  ライセンス一覧テーブル
            licTable = new DataTable();
            LicInfoTable.Instance.licTableRegist(licTable);
            //  ライセンス情報テーブル
            licInfoTable = new DataTable();
            LicInfoTable.Instance.licInfoTableRegist(licInfoTable);
        }

        private void getLocalServerInfo()
        {
            // Webサービスによって情報が可視できなかった場合の情報
            if (LicenseKeyManage.Instance.getNetworkInfoByPc())
            {
                // Only reached when getNetworkInfoByPc returns true.
                strFaceMatchIpAddress = LicenseKeyManage.Instance.IPaddressInfo;
                strFaceMatchMacAddress = LicenseKeyManage.Instance.MACaddressInfo;
            }

            // 国際化の準備
            System.Globalization.CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;
            // Only an exact "ja-JP" culture name selects Japanese; any other name, such as en-GB,
            // falls back to en-us.
            if (ci.Name == "ja-JP")
            {
                strLang = "ja-jp";
            }
            else
            {
                strLang = "en-us";
            }
        }

        private void AutoInstallStart()                 // 自動インストール開始
        {
            string strMessage = string.Empty;
            // If the install table cannot be built, the error is logged directly, since this runs
            // on the UI thread. No worker starts, so the Next button stays hidden as
            // InstallPageView left it.
            if (InstallStart.Instance.installTableSet(installTable, bMasterMode, strLang, ref strMessage) == false)
            {
                //生成エラー
                doingInformationWriteMain(Properties.Resources.stpMsg02005, string.Empty, strMessage);
                return;
            }

            //  プログレスバー(自動インストール用)の設定
            ucMiddlewarePage.progressBarInstall.Minimum = 0;
            // The 0 to 10000 range matches the values produced by doingBarPlus and the final
            // report in WorkerInstall_doing.
            ucMiddlewarePage.progressBarInstall.Maximum = MAX_PROGRESS_BARCNT;
            ucMiddlewarePage.progressBarInstall.Value = 0;

            doingBar = 0;
            // Gives ten slots, and doingBarPlus advances one slot per finished step.
            doneLimitBar = STT_PROGRESS_BARCNT;


            //自動設定BackgroundWorkerの作成と実行
            this.WorkerInstall = new BackgroundWorker();
            this.WorkerInstall.DoWork += new DoWorkEventHandler(WorkerInstall_doing);
            this.WorkerInstall.ProgressChanged += new ProgressChangedEventHandler(WorkerInstall_changed);
            this.WorkerInstall.RunWorkerCompleted += new RunWorkerCompletedEventHandler(WorkerInstall_end);
            // Must be true before DoWork calls ReportProgress; otherwise ReportProgress throws
            // InvalidOperationException.
            this.WorkerInstall.WorkerReportsProgress = true;
            this.WorkerInstall.RunWorkerAsync();
        }

        /// <summary>
        /// ドキュメント、パッケージインストール自動開始
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WorkerInstall_doing(object sender, DoWorkEventArgs e)
        {
            // ステップ表示
            this.WorkerInstall.ReportProgress(STT_PROGRESS_BARCNT);

            // インストール結果成功／失敗（成功：TRUE 失敗：FALSE）
            bProgInstallResult = true;

            // インストール開始
            programInstallStart();

            // ステップ表示
            this.WorkerInstall.ReportProgress(MAX_PROGRESS_BARCNT);
        }


        /// <summary>
        /// ASF900インストール(バックアップ)
        /// </summary>
        private void programInstallStart()
        {
            string message = "";
            bool retResult = false;

            //バックアップフォルダ指定
            string backupPath = strBackupDirPath + "\\";
            // Built from the application's base directory. Its dump methods write into backupPath
            // and return false with a message on failure.
            InitRdb rdb = new InitRdb(AppDomain.CurrentDomain.BaseDirectory);

            //-------------------------------------------------------
            if(bMasterMode)
            {
                // The BRK dump runs only in master mode, so a run has six progress steps there and
                // five otherwise.
                doingInformationWrite("Database", "BRK Backup", "Backup BRK database start.");
                retResult = rdb.dumpBRK(backupPath, out message);
                if (retResult == false)
                {
                    // A failed step is logged and clears bProgInstallResult; the run continues
                    // with the next step.
                    bProgInstallResult = false;
                    doingInformationWrite("Database", "BRK Backup", message);
                }
                else
                {
                    doingInformationWrite("Database", "BRK Backup", "Backup BRK database complete.");
                }
                // Example with doneLimitBar 10: the first doingBarPlus call returns 1 * 10000 / 10
                // = 1000, the second 2000.
                WorkerInstall.ReportProgress(doingBarPlus());
            }
            //-------------------------------------------------------
            doingInformationWrite("Database", "MM Backup", "Backup MM database start.");
            retResult = rdb.dumpMM(backupPath, out message);
            if (retResult == false)
            {
                bProgInstallResult = false;
                doingInformationWrite("Database", "MM Backup", message);
            }
            else
            {
                doingInformationWrite("Database", "MM Backup", "Backup MM database complete.");
            }
            WorkerInstall.ReportProgress(doingBarPlus());

            //-------------------------------------------------------
            doingInformationWrite("Database", "OMM Backup", "Backup OMM database start.");
            retResult = rdb.dumpOMM(backupPath, out message);
            if (retResult == false)
            {
                bProgInstallResult = false;
                doingInformationWrite("Database", "OMM Backup", message);
            }
            else
            {
                doingInformationWrite("Database", "OMM Backup", "Backup OMM database complete.");
            }
            WorkerInstall.ReportProgress(doingBarPlus());

            //-------------------------------------------------------
            string robocopyOutput = "";

            //-------------------------------------------------------
            doingInformationWrite("Backup", "Thumbnail Backup", "Thumbnail Thumbnails start.");

            // The trailing backslash is stripped again by quotePath before the path reaches
            // robocopy.
            string thumbnailSrcPath = @"C:\ASF900\img\";
            string thumbnailDstPath = backupPath + "img";
            // In backup mode isMove is true, so the folder is moved rather than left at the
            // source. It is renamed when it sits on the same drive root as the backup path. The
            // other mode copies the folder and logs robocopy's output.
            if (bBackupMode)
            {
                retResult = robocopy(thumbnailSrcPath, thumbnailDstPath, true, out robocopyOutput);
            }
            else
            {
                retResult = robocopy(thumbnailSrcPath, thumbnailDstPath, false, out robocopyOutput);
                doingInformationWrite("Backup", "Thumbnail Backup", robocopyOutput);
            }
            // On failure this step only clears the flag and writes no failure line of its own.
            if (retResult)
            {
                doingInformationWrite("Backup", "Thumbnail Backup", "Backup Thumbnails complete.");
            }
            else
            {
                bProgInstallResult = false;
            }

            WorkerInstall.ReportProgress(doingBarPlus());

            //-------------------------------------------------------
            doingInformationWrite("Backup", "Thumbnail Backup", "Backup thumbnails for person search start.");

            string mdDetectedSrcPath = @"C:\pps\detected\";
            string mdDetectedDstPath = backupPath + "detected";
            if (bBackupMode)
            {
                retResult = robocopy(mdDetectedSrcPath, mdDetectedDstPath, true, out robocopyOutput);
            }
            else
            {
                retResult = robocopy(mdDetectedSrcPath, mdDetectedDstPath, false, out robocopyOutput);
                doingInformationWrite("Backup", "Thumbnail Backup", robocopyOutput);
            }
            if (retResult)
            {
                doingInformationWrite("Backup", "Thumbnail Backup", "Backup thumbnails for person search  complete.");
            }
            else
            {
                bProgInstallResult = false;
                doingInformationWrite("Backup", "Thumbnail Backup", "Backup thumbnails for person search  failed.");
            }

            WorkerInstall.ReportProgress(doingBarPlus());

            //-------------------------------------------------------
            doingInformationWrite("Backup", "Mddb Backup", "Backup Mddb database start.");
            string mddbSrcPath = @"C:\ASF900\mddb\";
            string mddbDstPath = backupPath + "mddb";
            if (bBackupMode)
            {
                retResult = robocopy(mddbSrcPath, mddbDstPath, true, out robocopyOutput);
            }
            else
            {
                retResult = robocopy(mddbSrcPath, mddbDstPath, false, out robocopyOutput);
                doingInformationWrite("Backup", "Mddb Backup", robocopyOutput);
            }
            if (retResult)
            {
                doingInformationWrite("Backup", "Mddb Backup", "Backup Mddb database complete.");
            }
            else
            {
                bProgInstallResult = false;
                doingInformationWrite("Backup", "Mddb Backup", "Backup Mddb database failed.");
            }

            WorkerInstall.ReportProgress(doingBarPlus());

        }

        /// <summary>
        /// 指定したディレクトリをコピー
        /// コマンド: https://technet.microsoft.com/ja-jp/library/cc733145.aspx
        /// </summary>
        /// <param name="srcDir"></param>
        /// <param name="dstDir"></param>
        /// <param name="isMove">ファイルの移動</param>
        /// <param name="message"></param>
        private Boolean robocopy(string srcDir, string dstDir, Boolean isMove, out string message)
        {
            Boolean retResult = false;
            string resultOutput = "";
            string errorOutput = "";
            message = "";

            // /mir mirrors the tree and deletes extra files in the destination. /NP /ns /nc /nfl
            // /ndl /njh suppress progress, sizes, classes, file lists, directory lists and the job
            // header, so the captured output is mainly the summary.
            String cmd = quotePath(srcDir) + " " + quotePath(dstDir) + " /mir /NP /ns /nc /nfl /ndl /njh";

            if (isMove)
            {
                try
                {
                    // When both paths share a root, for example C:\, Directory.Move renames the
                    // whole folder and the method returns without robocopy. Across roots,
                    // robocopy's /move copies the files and then deletes them at the source.
                    if (System.IO.Path.GetPathRoot(srcDir) == System.IO.Path.GetPathRoot(dstDir))
                    {
                        Directory.Move(srcDir, dstDir);
                        return true;
                    }
                    else
                    {
                        cmd += " /move";
                    }
                }
                catch (Exception ex)
                {
                    // If Directory.Move throws, for instance because the destination already
                    // exists, the error is only printed. robocopy then runs without /move, so the
                    // data is copied instead of moved.
                    System.Console.WriteLine(ex.Message);
                }
            }

            try
            {
                System.Diagnostics.Process p = new System.Diagnostics.Process();
                p.StartInfo.EnvironmentVariables.Add("PGPASSWORD", "YOUR_DB_PASSWORD");
                p.StartInfo.FileName = "robocopy";
                // UseShellExecute must be false for the output streams to be redirected.
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.RedirectStandardError = true;   
                p.StartInfo.RedirectStandardInput = false;
                p.StartInfo.CreateNoWindow = true;

                //robocopyコマンドの引数を渡す
                p.StartInfo.Arguments = cmd;

                p.Start();
                // Both streams are read to the end before WaitForExit. Only stdout becomes the
                // message; stderr is discarded.
                resultOutput += p.StandardOutput.ReadToEnd();
                errorOutput += p.StandardError.ReadToEnd();
                p.WaitForExit();

                message = resultOutput;
                // Exit codes below 8 mean no copy failed (0 nothing to copy, 1 copied, 2 extra
                // files removed by /mir, 4 mismatches); 8 and above report failures.
                if (p.ExitCode < 8)
                {
                    retResult = true;// 成功
                }
            }
            catch (Exception ex)
            {
                // Any failure to start or run robocopy leaves retResult false.
                System.Console.WriteLine(ex.Message);
            }

            return retResult;
        }

        /// <summary>
        /// コマンド引数用にパスを引用符で囲む
        /// </summary>
        /// <param name="path"></param>
        private static string quotePath(string path)
        {
            // A backslash right before the closing quote would escape it in Windows argument
            // parsing, so trailing backslashes are trimmed. For example, C:\ASF900\img\ becomes
            // "C:\ASF900\img".
            return "\"" + path.TrimEnd('\\') + "\"";
        }

        private void postgreConfigurationSet()
        {
            // PostgreSQL 認証設定変更
            InstallStart.Instance.postgreConfigAppend();
        }

        private void postgreRestart()
        {
            // PostgreSQL サービス再起動
            InstallStart.Instance.postgreRestart();
        }


        private void serverConfigurationSet()
        {
            bool result = false;
            string message = string.Empty;

            doingInformationWrite("Server Configuration", "Register", "Start");
            // Registers the broker and FaceMatch addresses together with the mode. A false result
            // clears bProgInstallResult and logs the returned message; either way the bar advances
            // one step.
            result = ServerConfiguration.Instance.serverConfigurationSet(
                strBrokerIpAddress, strBrokerMacAddress, strFaceMatchIpAddress, strFaceMatchMacAddress, bMasterMode, ref message);
            if (result == false)
            {
                bProgInstallResult = false;       // インストールステップ中断
                doingInformationWrite("Server Configuration", "Register", message);
            }
            else
            {
                doingInformationWrite("Server Configuration", "Register", "Complete");
            }
            WorkerInstall.ReportProgress(doingBarPlus());
        }


        private int doingBarPlus()
        {
            doingBar++;
            // Clamping keeps the value below the limit, so step reports stop at 9 * 10000 / 10 =
            // 9000 however many steps run.
            if (doingBar >= doneLimitBar)
            {
                doingBar = doneLimitBar - 1;
            }
            return doingBar * MAX_PROGRESS_BARCNT / doneLimitBar;
        }

        // 戻り値：なし
        // 引数１：オブジェクト（BackgroundWorkerクラスオブジェクト）
        // 引数２：処理状況（BackgroundWorkerクラスオブジェクト）
        // 内容：自動インストール中のプログレスバーを更新
        private void WorkerInstall_changed(object sender, ProgressChangedEventArgs e)
        {
            // Runs on the UI thread. The value is a count out of 10000, not a percentage, despite
            // the property's name.
            ucMiddlewarePage.progressBarInstall.Value = e.ProgressPercentage;
        }

        // 戻り値：なし
        // 引数１：オブジェクト（BackgroundWorkerクラスオブジェクト）
        // 引数２：処理状況（BackgroundWorkerクラスオブジェクト）
        // 内容：自動インストール終了結果処理
        private void WorkerInstall_end(object sender, RunWorkerCompletedEventArgs e)
        {
            // Still true only if no step cleared it during DoWork.
            if (bProgInstallResult)           // 処理成功
            {
                doingInformationWrite(Properties.Resources.stpMsg02010, string.Empty, Properties.Resources.stpMsg02011);
                // Called on the dispatcher's own thread, so Invoke runs the delegate at once.
                this.Dispatcher.Invoke(new messageDelegate(nextButtonEnable), new object[] { });
            }
            else                                // 処理失敗
            {
                doingInformationWrite(Properties.Resources.stpMsg02020, string.Empty, string.Empty);
                this.Dispatcher.Invoke(new messageDelegate(nextButtonDisable), new object[] { });
            }
        }

        // 戻り値：なし
        // 引数１：なし
        // 内容：Nextボタン表示＆有効
        private delegate void messageDelegate();
        private void nextButtonEnable()
        {
            ucMiddlewarePage.btnNext.Visibility = System.Windows.Visibility.Visible;
            ucMiddlewarePage.btnNext.IsEnabled = true;
        }
        // 戻り値：なし
        // 引数１：なし
        // 内容：Nextボタン非表示＆無効
        private void nextButtonDisable()
        {
            ucMiddlewarePage.btnNext.Visibility = System.Windows.Visibility.Hidden;
            ucMiddlewarePage.btnNext.IsEnabled = false;
        }
        // 戻り値：なし
        // 引数１：Install Actionのメインタイトル、サブタイトル、エラーメッセージ
        // 内容：Installの結果をエラーメッセージにて表示
        private void doingInformationWriteMain(string mainTitle, string subTitle, string msg)
        {
            // Writes on the current thread without the dispatcher, so only UI-thread callers such
            // as AutoInstallStart may use it.
            strAutoInstallMain = mainTitle;
            strAutoInstallSub = subTitle;
            strAutoInstallMessage = msg;
            doingInformationWrite();
        }

        // 戻り値：なし
        // 引数１：Install Actionのメインタイトル、サブタイトル、エラーメッセージ
        // 内容：Installの結果をエラーメッセージにて表示
        //       別スレッドからのコール用
        private void doingInformationWrite(string mainTitle, string subTitle, string msg)
        {
            // The text passes through shared static fields. Invoke blocks the worker until the UI
            // thread has appended it, so the next call cannot overwrite the fields before they are
            // read.
            strAutoInstallMain = mainTitle;
            strAutoInstallSub = subTitle;
            strAutoInstallMessage = msg;
            this.Dispatcher.Invoke(new messageDelegate(doingInformationWrite), new object[] { });
        }
        // 戻り値：なし
        // 引数１：なし
        // 内容：入力されたログ出力
        private void doingInformationWrite()
        {
            // An empty main title clears the log box instead of appending a line.
            if (strAutoInstallMain == string.Empty)
            {
                ucMiddlewarePage.tbkDescription.Text = string.Empty;
            }
            else
            {
                // Appends a line in the form [main]: sub --- message, for example "[Database]: MM
                // Backup --- Backup MM database start.".
                ucMiddlewarePage.tbkDescription.Text +=
                    "[" + strAutoInstallMain + "]: "
                        + strAutoInstallSub + " --- "
                        + strAutoInstallMessage + Environment.NewLine;
                ucMiddlewarePage.tbkDescription.ScrollToEnd();
            }
        }

        private void StartPageView()
        {
            // Shows the start page, hides the install and license pages, and highlights step 1.
            ucMainPage.Visibility = System.Windows.Visibility.Visible;
            step1DoingDisp();
            ucStartPage.Visibility = Visibility.Visible;
            ucMiddlewarePage.Visibility = Visibility.Hidden;
            ucAsf900EasyLicensePage.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// ステップ１の状態表示の表示
        /// </summary>
        private void step1DoingDisp()
        {
            // The active step gets the highlight border and fill, and the other two get the grey
            // brushes. step2DoingDisp and step3DoingDisp repeat this pattern for their own step.
            ucMainPage.borderStep1.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 17, 0));
            ucMainPage.borderStep1.Background = new SolidColorBrush(Color.FromArgb(255, 255, 187, 0));
            ucMainPage.borderStep2.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 253, 246, 246));
            ucMainPage.borderStep2.Background = new SolidColorBrush(Color.FromArgb(255, 128, 128, 128));
            ucMainPage.borderStep3.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 253, 246, 246));
            ucMainPage.borderStep3.Background = new SolidColorBrush(Color.FromArgb(255, 128, 128, 128));
            ucMainPage.tbkDescription.Text = Properties.Resources.stpMsg01000;   //スタートページ説明文
        }
        /// <summary>
        /// ステップ２の状態表示の表示
        /// </summary>
        private void step2DoingDisp()
        {
            ucMainPage.borderStep2.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 17, 0));
            ucMainPage.borderStep2.Background = new SolidColorBrush(Color.FromArgb(255, 255, 187, 0));
            ucMainPage.borderStep1.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 253, 246, 246));
            ucMainPage.borderStep1.Background = new SolidColorBrush(Color.FromArgb(255, 128, 128, 128));
            ucMainPage.borderStep3.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 253, 246, 246));
            ucMainPage.borderStep3.Background = new SolidColorBrush(Color.FromArgb(255, 128, 128, 128));
            ucMainPage.tbkDescription.Text = Properties.Resources.stpMsg02000;   //ミドル説明文
        }
        /// <summary>
        /// ステップ３の状態表示の表示
        /// </summary>
        private void step3DoingDisp()
        {
            ucMainPage.borderStep3.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 17, 0));
            ucMainPage.borderStep3.Background = new SolidColorBrush(Color.FromArgb(255, 255, 187, 0));
            ucMainPage.borderStep1.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 253, 246, 246));
            ucMainPage.borderStep1.Background = new SolidColorBrush(Color.FromArgb(255, 128, 128, 128));
            ucMainPage.borderStep2.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 253, 246, 246));
            ucMainPage.borderStep2.Background = new SolidColorBrush(Color.FromArgb(255, 128, 128, 128));
            ucMainPage.tbkDescription.Text = Properties.Resources.stpMsg03000;   //ライセンス登録説明文
        }

        private void InstallPageView()
        {
            ucStartPage.Visibility = Visibility.Hidden;
            ucMiddlewarePage.Visibility = Visibility.Visible;
            // Next stays hidden and disabled until WorkerInstall_end enables it after a successful
            // run.
            ucMiddlewarePage.btnNext.Visibility = Visibility.Hidden;
            ucMiddlewarePage.btnNext.IsEnabled = false;
            ucAsf900EasyLicensePage.Visibility = Visibility.Hidden;
        }

        private void ASF900EasyLicensePageView()
        {
            ucStartPage.Visibility = Visibility.Hidden;
            ucMiddlewarePage.Visibility = Visibility.Hidden;
            ucAsf900EasyLicensePage.Visibility = Visibility.Visible;
            // Puts the focus in the first registration key box.
            ucAsf900EasyLicensePage.ucLicenseRegist.txtRegistrationKey1.Focus();
        }

        private void ucBtnStep1Next_click(object sender, RoutedEventArgs e)
        {
            // The backup folder must already exist; otherwise only a warning appears and the
            // wizard stays on step one.
            if (!Directory.Exists(strBackupDirPath))
            {
                MessageBox.Show(Properties.Resources.dmsg0301, Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            else
            {
                step2DoingDisp();
                InstallPageView();
                // The page switch happens before the worker starts, so log lines and progress land
                // on the visible install page.
                AutoInstallStart();
            }
        }

        private void ucBtnInstallToNext_click(object sender, RoutedEventArgs e)
        {
            string message = string.Empty;
            step3DoingDisp();
            ASF900EasyLicensePageView();
            // Loads license data for the FaceMatch address; the returned message is not used here.
            LicenseManagement.Instance.licenseLoadFromDB(strFaceMatchIpAddress, ref message);
        }

        /// <summary>
        /// パスワードダイアログに表示
        /// </summary>
        /// <param name="msg"></param>
        private void waitDispOn(string msg)
        {
            // ShowDialog blocks the calling thread until the window closes, which waitDispOff
            // does.
            MessageProc = new ProcessMessageWindow(msg, false, false);
            MessageProc.ShowDialog();
        }
        /// <summary>
        /// パスワードダイアログ非表示
        /// </summary>
        private void waitDispOffByThread()
        {
            try
            {
                // Runs waitDispOff on this window's dispatcher thread; exceptions from Invoke are
                // printed and swallowed.
                this.Dispatcher.Invoke(
                    new messageDelegate(waitDispOff),
                    new object[] { });
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("waitDispOffByThread: " + ex.Message);
            }

        }
        private void waitDispOff()
        {
            try
            {
                // Throws, and is only printed, if waitDispOn never ran, because MessageProc is
                // then null.
                MessageProc.Close();
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("waitDispOff: " + ex.Message);
            }
        }

    }
}
