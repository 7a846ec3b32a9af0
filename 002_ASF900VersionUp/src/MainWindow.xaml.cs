/*
 * Drives a three-step WPF update installer: a start page where a backup folder is chosen, an
 * install page with a progress bar and a running log, and a license page. The constructor copies
 * saved settings into static fields, resets the settings, builds the shared DataTables and reads
 * this PC's network address before the controls load. Pressing next on the first page fills the
 * install table and starts a BackgroundWorker. The worker renames the old install folder, updates
 * the databases once, runs each installer row, restores images from the backup with robocopy and
 * writes two registry values. Worker steps pass text through the static message fields and the UI
 * dispatcher, and the completion handler shows or hides the next button according to the shared
 * result flag.
 */
using System;
using System.Windows;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using System.Globalization;
using System.ComponentModel;
using Microsoft.Win32;

using System.Data;
using System.Diagnostics;
using System.ServiceProcess;
using System.Windows.Media;

using ASF900VersionUp.SubWindows;
using ASF900VersionUp.Utilities;
using ASF900VersionUp.Utilities.CommonUnit;
using ASF900VersionUp.Utilities.DataTableUnit;
using ASF900VersionUp.Utilities.FileUnit;
using ASF900VersionUp.Utilities.KMSUnit;
using ASF900VersionUp.Utilities.SystemUnit;
using ASF900VersionUp.PageView;

using ASF900VersionUp.Properties;
using System.Media;

namespace ASF900VersionUp
{
	/// <summary>
	/// MainWindow.xaml の相互作用ロジック
	/// </summary>
	public partial class MainWindow : Window {
		//dbg用 タブコントロールを使用し、各User Controlを見る為のドキュメントタブ
		public static bool DBG_PAGEDSP = true;
		//true:Master-Client , false:Client 　初期値:true
		public static bool bMasterMode = true;

		//インストール開始フラグ
		public static bool bInstallStart = false;
		// マルチプロセス登録ID
		public static string strMPRID = string.Empty;
		//言語
		public static string strLang = "en-us";
		//共有情報(Brokerサーバ)
		public static string strBrokerIpAddress = string.Empty;
		public static string strBrokerMacAddress = string.Empty;
		//共有情報(FaceMatchサーバ)
		public static string strFaceMatchIpAddress = string.Empty;
		public static string strFaceMatchMacAddress = string.Empty;
		//MAC検索(開始IPアドレス/終了IPアドレス)
		public static string strMacSearchStartIpAddres = string.Empty;
		public static string strMacSearchEndIpAddres = string.Empty;
		//GUIDの作成方法
		public static int iGuidMode = -1;
		//インストール状況メッセージ用
		public static string strAutoInstallMain = string.Empty;
		public static string strAutoInstallSub  = string.Empty;
		/// <summary>
		/// These three statics carry one log entry at a time from whichever thread writes it to the
		/// UI-thread method doingInformationWrite().
		/// </summary>
		public static string strAutoInstallMessage = string.Empty;

		//バックアップフォルダパス格納変数
		public static string strBackupDirPath = string.Empty;

		#region//インストール進捗画面関連
		//進捗バー(プログレスバーコントロール)の最大値
		private const int MAX_PROGRESS_BARCNT = 10000;
		//進捗が開始したときに動かす数
		private const int STT_PROGRESS_BARCNT = 10;
		//インストール結果
		private bool bProgInstallResult = true;
		#endregion

		//DBチェック処理 
		public static DataTable installTable;
		/// <summary>
		/// Created anew in AutoInstallStart; the install steps called from WorkerInstall_doing
		/// report progress through it.
		/// </summary>
		private BackgroundWorker WorkerInstall;
		/// <summary>
		/// These tables are created and given their layout in MainDataTableInit, before
		/// InitializeComponent runs.
		/// </summary>
		public static DataTable brkServerInfoTable;
		public static DataTable fmServerInfoTable;
		public static DataTable cameraInfoTable;
		public static DataTable licTable;
		public static DataTable licInfoTable;
		//クォータ及びライセンス進捗
		public static DataTable macTable;
		public static DataTable camListTable;
		//進捗バーの部分
		private int doingBar = 0;
		/// <summary>
		/// Step counter and its ceiling for doingBarPlus; AutoInstallStart sets them to 0 and
		/// STT_PROGRESS_BARCNT (10), so each step moves the bar by a tenth.
		/// </summary>
		private int doneLimitBar = 0;

		private Thread thread = null;
		private bool threadStatus = false;

		//メッセージウィンドウ
		private ProcessMessageWindow MessageProc = null;

		/// <summary>
		/// Parameterless delegate used to hand the UI-update methods to Dispatcher.Invoke.
		/// </summary>
		private delegate void messageDelegate();

		public MainWindow() {
			// Every value needed later is copied into the statics before Settings.Default.Reset
			// below, which restores the saved settings to their defaults.
			bMasterMode = Settings.Default.MASTER_INSTALL;

			strBrokerIpAddress = Settings.Default.BROKER_IPA;
			strBrokerMacAddress = Settings.Default.BROKER_MAC;
			strFaceMatchIpAddress = Settings.Default.FACEMATCH_IPA;
			strFaceMatchMacAddress = Settings.Default.FACEMATCH_MAC;
			iGuidMode = Settings.Default.GUID_TYPE;

			//ver.1.1.3 Masterモードにより、ビルドされる際に、
			//クライオント側にBroker情報などが掛かれないよう、
			//Settingファイルをリセットする。
			Settings.Default.Reset();

			//ver.1.1.3
			//情報格納を共通に
			Utility.Instance.easyServerInfoSave(strBrokerIpAddress, strBrokerMacAddress,
																			strFaceMatchIpAddress, strFaceMatchMacAddress, bMasterMode);

			//ver.1.1.3
			//ロード時点にすべてのDataTableを宣言
			MainDataTableInit();

			//ライセンス情報
			getLocalServerInfo();

			//マスター設定が「ON」の場合、
			//　Broker情報に、FaceMatch情報を格納
			if (bMasterMode) {
				// This runs after easyServerInfoSave, so the saved Broker values are the ones from
				// the settings, while the statics now take the FaceMatch address that
				// getLocalServerInfo may have just replaced with this PC's address.
				strBrokerIpAddress = strFaceMatchIpAddress;
				strBrokerMacAddress = strFaceMatchMacAddress;
			}

			//デフォルトの状態にする

			InitializeComponent();
			// StartPageView touches the page controls, so it has to follow InitializeComponent.
			StartPageView();
		}

		//ver.1.1.3
		//MainDataTableInit処理実施
		private void MainDataTableInit() {
			//インストール情報定義
			installTable = new DataTable();
			// Each table is handed over empty; installTable is later filled by installTableSet in
			// AutoInstallStart and read row by row by installTableGet.
			InstallStart.Instance.installTableRegist(installTable);
		
			//ファイル情報定義(Broker)
			brkServerInfoTable = new DataTable();
			// The Broker and FaceMatch tables get the same pair of calls, registering the table
			// and then adding to it.
			ServerInfoTable.Instance.serverInfoTableRegist(brkServerInfoTable);
			ServerInfoTable.Instance.serverInfoTableAdd(brkServerInfoTable);

			//ファイル情報定義(FaceMatch)
			fmServerInfoTable = new DataTable();
			ServerInfoTable.Instance.serverInfoTableRegist(fmServerInfoTable);
			ServerInfoTable.Instance.serverInfoTableAdd(fmServerInfoTable);

			//ライセンス情報定義
			licTable = new DataTable();
			LicInfoTable.Instance.licTableRegist(licTable);

			licInfoTable = new DataTable();
			LicInfoTable.Instance.licInfoTableRegist(licInfoTable);
		}
		
		//ver.1.1.3
		//サーバ情報を確認
		//1.ライセンスキー保存画面を一緒に設置する場合	：FaceMatchのIPアドレスとマックアドレス
		//2.ライセンスキー保存画面が独立している場合	：Broker情報
		private void getLocalServerInfo() {
			//ver.1.1.3	1.の場合のみ、
			//FaceMatchのIPアドレスとマックアドレスを取得
			if (LicenseKeyManage.Instance.getNetworkInfoByPc()) {
				// The FaceMatch address fields are replaced only when the PC lookup succeeds;
				// otherwise the values from the settings stay.
				strFaceMatchIpAddress = LicenseKeyManage.Instance.IPaddressInfo;
				strFaceMatchMacAddress = LicenseKeyManage.Instance.MACaddressInfo;
			}

			CultureInfo ci = Thread.CurrentThread.CurrentCulture;
			// Only the exact culture name ja-JP selects Japanese; any other, such as fr-FR or the
			// neutral ja, falls back to en-us.
			if (ci.Name == "ja-JP") {
				strLang = "ja-jp";
			} else {
				strLang = "en-us";
			}
		}

		//インストール開始
		private void AutoInstallStart() {
			string doingEMessage = string.Empty;
			// If the install table cannot be set up, the error is logged directly on the UI thread
			// and no worker is started, so the next button hidden by InstallPageView stays hidden.
			if (!InstallStart.Instance.installTableSet(installTable, bMasterMode, strLang, ref doingEMessage)) {
				//{ E02005	リソースセットアップ処理に失敗しました。 }
				doingInformationWriteMain(Properties.Resources.stpMsg02005, string.Empty, doingEMessage);
				return;
			}

			//進捗バー初期化
			//最小値
			ucMiddlewarePage.progressBarInstall.Minimum = 0;
			//最大値
			ucMiddlewarePage.progressBarInstall.Maximum = MAX_PROGRESS_BARCNT;
			//現在値
			ucMiddlewarePage.progressBarInstall.Value = 0;
			//カウント取得
			doingBar = 0;
			// doneLimitBar is the divisor in doingBarPlus, so with 10 the bar moves in steps of
			// 1000 out of 10000.
			doneLimitBar = STT_PROGRESS_BARCNT;

			// ProgressChanged and RunWorkerCompleted are raised on the UI thread because the
			// worker is started from it.
			WorkerInstall = new BackgroundWorker();
			WorkerInstall.DoWork += new DoWorkEventHandler(WorkerInstall_doing);
			WorkerInstall.ProgressChanged += new ProgressChangedEventHandler(WorkerInstall_changed);
			WorkerInstall.RunWorkerCompleted += new RunWorkerCompletedEventHandler(WorkerInstall_end);
			WorkerInstall.WorkerReportsProgress = true;
			WorkerInstall.RunWorkerAsync();
		}

		//インストール処理(バックグラウンド)
		private void WorkerInstall_doing(object sender, DoWorkEventArgs e) {
			//スタート進捗
			WorkerInstall.ReportProgress(STT_PROGRESS_BARCNT);
			// Runs on the worker thread. The shared result flag is set to true once here; the
			// steps below only clear it, and WorkerInstall_end reads it to choose the final
			// message.
			bProgInstallResult = true;

			//■インストール
			programInstallStart();

			//シャットダウン設定
			shutdownWaitTimeSet();
			// The registry steps run even when programInstallStart returned early on a database
			// failure.
			shutdownNonLogonDisable();

			//終了進捗
			WorkerInstall.ReportProgress(MAX_PROGRESS_BARCNT);

			//結果が良好な場合、
			//　少し待機
			//結果が良好でない場合、
			//　インストール失敗の旨表示
			if (bProgInstallResult) {
				// On success the full bar stays visible for a second; on failure the error box
				// blocks this thread, so WorkerInstall_end runs only after the user closes it.
				Thread.Sleep(1000);
			} else {
				MessageBox.Show(Properties.Resources.stpMsg03015 + Environment.NewLine + Properties.Resources.stpmsg03016, Properties.Resources.dmsg0040, MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}


		//プログラムのインストールユニット
		private void programInstallStart() {
			// count is the install-table row index; the loop ends when installTableGet returns
			// false.
			short count = 0;

			string sEnvironment = string.Empty;
			string sInstallFile = string.Empty;
			string sInstallPatten = string.Empty;
			string doingProcessMessage = string.Empty;
			string sInstallName = string.Empty;
			string doingStartMessage = string.Empty;
			string doingEndMessage = string.Empty;
			string doingEMessage = string.Empty;
			string doingProcessEMessage = string.Empty;

			bool isUpdate = false;

			// インストール前にインストールフォルダを(バックアップパスに)リネーム
			string parentPath = FileUtility.Instance.ParentDirectoryGet();
			// parentPath is read first and prefixes each installer file name; the current install
			// folder is renamed to the backup name before any installer runs.
			FileUtility.Instance.DirectoryRename(@"C:\ASF900", @"C:\ASF900_V3_Backup");

			//プログラムを順次インストール
			while (InstallStart.Instance.installTableGet(installTable, count,
					ref sEnvironment, ref sInstallFile, ref sInstallPatten,
					ref doingProcessMessage, ref sInstallName, ref doingStartMessage, ref doingEndMessage, ref doingEMessage)) {
				
				// The database update runs once, just before the first row whose environment
				// matches INSTALL_ENVIRONMENT; isUpdate stops it repeating, and that row is then
				// installed like any other.
				if (sEnvironment == Settings.Default.INSTALL_ENVIRONMENT && isUpdate != true) {
					bool dbResult = false;
					string dbTitle = "database";
					string dbEMessage = "";
					updateRdbV4 updateRdb = new updateRdbV4(AppDomain.CurrentDomain.BaseDirectory);
					int retryCount = 0;

					// DB接続が確立するまで待機する。
					while (!dbResult) {
						// Each attempt waits 5 seconds first. retryCount is 0 on the first try and
						// a failure with retryCount above 3 gives up, so at most five attempts are
						// made, about 25 seconds in all, before the method returns without running
						// the remaining installers or the image restore.
						Thread.Sleep(5000);
						dbResult = updateRdb.CheckConnection(out dbEMessage);
						if (!dbResult && retryCount > 3) {
							bProgInstallResult = false;
							doingInformationWrite(doingProcessMessage, dbTitle, doingEMessage + "[" + dbEMessage + "]");
							return;
						}
						dbEMessage = "";
						retryCount++;
					}

					// DBバージョンアップを実施
					if (bMasterMode) {
						// The BRK update runs only in master mode; MM and OMM are attempted even
						// after an earlier failure, so each result is logged before the check
						// below.
						dbResult = updateRdb.updateBRK(out dbEMessage);
						if (!dbResult) {
							bProgInstallResult = false;
							doingInformationWrite(doingProcessMessage, dbTitle, doingEMessage + "[" + dbEMessage + "]");
						} else {
							doingInformationWrite(doingProcessMessage, dbTitle, "Update BRK database complete.");
						}
					}
					dbResult = updateRdb.updateMM(out dbEMessage);
					if (!dbResult) {
						bProgInstallResult = false;
						doingInformationWrite(doingProcessMessage, dbTitle, doingEMessage + "[" + dbEMessage + "]");
					} else {
						doingInformationWrite(doingProcessMessage, dbTitle, "Update MM database complete.");
					}
					dbResult = updateRdb.updateOMM(out dbEMessage);
					if (!dbResult) {
						bProgInstallResult = false;
						doingInformationWrite(doingProcessMessage, dbTitle, doingEMessage + "[" + dbEMessage + "]");
					} else {
						doingInformationWrite(doingProcessMessage, dbTitle, "Update OMM database complete.");
					}
					isUpdate = true;
					// Any failed database update ends the method here, skipping the remaining
					// installers and the image restore.
					if (!bProgInstallResult) {
						return;
					}
				}
				
				//実施前にメッセージ
				doingInformationWrite(doingProcessMessage, sInstallName, doingStartMessage);

				//インストール実施
				bool InstallRslt = InstallStart.Instance.ProgramInstall(parentPath + sInstallFile, sInstallPatten, ref doingProcessEMessage);

				// A failed installer clears the result flag but the loop carries on with the next
				// row; the log line joins the row's error text with the installer's own message in
				// brackets.
				if (InstallRslt == false) {
					//インストール失敗
					bProgInstallResult = false;

					//エラーメッセージ
					doingInformationWrite(doingProcessMessage, sInstallName, doingEMessage + "[" + doingProcessEMessage + "]");
				} else {
					//インストール成功
					doingInformationWrite(doingProcessMessage, sInstallName, doingEndMessage);
				}


				//進捗バー増加
				WorkerInstall.ReportProgress(doingBarPlus());

				//次のインストールファイルに
				count++;
				
			}

			// バックアップ前の環境にイメージのバックアップがある場合は、コピーする
			string doingMessage = "";
			bool rslt = false;
			string backupDirPath = strBackupDirPath + @"\";
			// Paths come from the backup folder chosen on the start page; with /mir the
			// destination ends up matching the backup copy, so files in the new folder that are
			// missing from the backup are removed.
			string fromImgPath = backupDirPath + @"img\alarm";
			string toImgPath = @"C:\ASF900\img\alarm";
			doingInformationWrite("Restore", "Registed image Restore", "Restore registed image start.");
			rslt = robocopy(fromImgPath, toImgPath, false, out doingMessage);
			// The robocopy summary output is logged between the start line and the result line.
			doingInformationWrite("Restore", "Registed image Restore", doingMessage);
			// robocopy exit codes below 8 count as success (see robocopy), so a copy that found
			// nothing new is reported as complete.
			if (rslt == true)
			{
				doingInformationWrite("Restore", "Registed image Restore", "Restore registed image complete.");
			}
			else
			{
				doingInformationWrite("Restore", "Registed image Restore", "Restore registed image failed.");
			}
			//進捗バー増加
			WorkerInstall.ReportProgress(doingBarPlus());
			
			doingMessage = "";
			rslt = false;
			// Same restore for the alarm history images; unlike img\alarm, this folder is not
			// checked on the start page.
			string fromHistoryImgPath = backupDirPath + @"img\alarmHistory";
			string toHistoryImgPath = @"C:\ASF900\img\alarmHistory";
			doingInformationWrite("Restore", "Alarm history image Restore", "Restore alarm history image start.");
			rslt = robocopy(fromHistoryImgPath, toHistoryImgPath, false, out doingMessage);
			doingInformationWrite("Restore", "Alarm history image Restore", doingMessage);
			if (rslt == true)
			{
				doingInformationWrite("Restore", "Alarm history image Restore", "Restore alarm history image complete.");
			}
			else
			{
				doingInformationWrite("Restore", "Alarm history image Restore", "Restore alarm history image failed.");
			}
			//進捗バー増加
			WorkerInstall.ReportProgress(doingBarPlus());
		}

		/// <summary>
		/// Runs robocopy through the command interpreter named in ComSpec, returns true for exit
		/// codes below 8 and hands back its standard output as message.
		/// </summary>
		private bool robocopy(string srcDir, string dstDir, bool isMove, out string message)
		{
			bool ret = false;
			string sOutput = "";
			string sError = "";

			message = "";

			// Paths are quoted so spaces survive cmd /c; /mir mirrors the tree, /NP drops
			// percentages, and /ns, /nc, /nfl, /ndl and /njh drop sizes, classes, file and folder
			// lists and the job header, leaving mainly the summary.
			string command = "robocopy \"" + srcDir + "\" \"" + dstDir + "\" /mir /NP /ns /nc /nfl /ndl /njh";
			if (isMove)
			{
				// 移動先とドライブが同じなら移動処理
				// robocopy /moveはコピー先フォルダに移動させてしまうようだ
				if (Path.GetPathRoot(srcDir) == Path.GetPathRoot(dstDir))
				{
					// On the same drive root the whole folder is renamed in place and robocopy is
					// skipped; across drives /move copies and then deletes the source.
					Directory.Move(srcDir, dstDir);
					return true;
				}
				else
				{
					command += " /move";
				}
			}

			try
			{
				System.Diagnostics.Process p = new System.Diagnostics.Process();

				p.StartInfo.EnvironmentVariables.Add("PGPASSWORD", "<DB_PASSWORD>");
				p.StartInfo.FileName = System.Environment.GetEnvironmentVariable("ComSpec");
				p.StartInfo.UseShellExecute = false;
				p.StartInfo.RedirectStandardOutput = true;
				p.StartInfo.RedirectStandardError = true;
				p.StartInfo.RedirectStandardInput = false;
				p.StartInfo.CreateNoWindow = true;
				// /c makes cmd exit when robocopy ends, so the process exit code is robocopy's.
				p.StartInfo.Arguments = "/c " + command;

				p.Start();

				sOutput = p.StandardOutput.ReadToEnd();
				sError = p.StandardError.ReadToEnd();

				p.WaitForExit();

				message = sOutput;

				// Exit codes below 8 mean no copy failed (0 nothing to copy, 1 copied, 2 extra
				// files removed by /mir, 4 mismatches) and return true; 8 and above return false.
				if (p.ExitCode < 8)
				{
					ret = true;
				}
				else
				{
					ret = false;
				}

			}
			catch (Exception e)
			{
				// ret stays false here, so the caller logs the restore as failed.
				System.Console.WriteLine(e.Message);
			}
			return ret;
		}

		// postgresql.confを更新
		private void postgreConfigurationSet() {
			InstallStart.Instance.postgreConfigAppend();
		}

		// postgreSQLを再起動
		private void postgreRestart() {
			InstallStart.Instance.postgreRestart();
		}

		// サーバ構成情報を登録
		private void serverConfigurationSet() {
			bool rslt = false;
			string doingEMessage = string.Empty;

			doingInformationWrite("Server Configuration", "Register", "Start");
			// Sends both address pairs and the mode to ServerConfiguration; a false result clears
			// the shared result flag and logs the returned error text.
			rslt = ServerConfiguration.Instance.serverConfigurationSet(strBrokerIpAddress, strBrokerMacAddress,
																 strFaceMatchIpAddress, strFaceMatchMacAddress, bMasterMode, ref doingEMessage);
			if (rslt == false) {
				//インストール失敗
				bProgInstallResult = false;
				//エラーメッセージ
				doingInformationWrite("Server Configuration", "Register", doingEMessage);
			} else {
				//インストール成功
				doingInformationWrite("Server Configuration", "Register", "Complete");
			}

			//進捗バー増加
			WorkerInstall.ReportProgress(doingBarPlus());
		}

		// 強制シャットダウン設定
		private void shutdownWaitTimeSet() {
			bool rslt = false;
			string resultProcess = string.Empty;

			//レジストリに書込み
			doingInformationWrite("Registry(WaitToKillServiceTimeout)", "Register", "Start");
			// Writes the service kill timeout from the KILL_WAIT_TIME setting under HKLM; which
			// registrySet overload runs depends on that setting's type.
			rslt = registrySet("SYSTEM\\CurrentControlSet\\Control", "WaitToKillServiceTimeout", Settings.Default.KILL_WAIT_TIME, ref resultProcess);
			if (rslt == false) {
				//インストール失敗
				bProgInstallResult = false;
				//エラーメッセージ
				doingInformationWrite("Registry(WaitToKillServiceTimeout)", "Register", resultProcess);
			} else {
				//インストール成功
				doingInformationWrite("Registry(WaitToKillServiceTimeout)", "Register", "Complete");
			}

			//進捗バー増加
			WorkerInstall.ReportProgress(doingBarPlus());
		}

		private void shutdownNonLogonDisable() {
			bool rslt = false;
			string resultProcess = string.Empty;

			//レジストリに書込み
			doingInformationWrite("Registry(shutdownwithoutlogon)", "Register", "Start");
			// Writing 0 to this policy value turns off the shutdown option on the sign-in screen;
			// the int overload stores it as a DWORD.
			rslt = registrySet("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Policies\\System", "shutdownwithoutlogon", 0, ref resultProcess);

			if (rslt == false) {
				//インストール失敗
				bProgInstallResult = false;
				//エラーメッセージ
				doingInformationWrite("Registry(shutdownwithoutlogon)", "Register", resultProcess);
			} else {
				//インストール成功
				doingInformationWrite("Registry(shutdownwithoutlogon)", "Register", "Complete");
			}

			//進捗バー増加
			WorkerInstall.ReportProgress(doingBarPlus());
		}

		//レジストリに書き込み:文字用
		private bool registrySet(string regKey, string regType, string regData, ref string emsg) {
			bool rslt = false;
			RegistryKey reg = null;
			try {
				// CreateSubKey opens the key under HKLM or creates it when missing; any exception,
				// such as missing rights, is caught, its message returned in emsg and false
				// returned.
				reg = Registry.LocalMachine.CreateSubKey(regKey);

				// A string value is stored as REG_SZ.
				reg.SetValue(regType, regData);
				rslt = true;

			} catch (Exception ex) {
				emsg = ex.Message;
			} finally {
				//Finally:try~catchの終わりには必ず呼ばれる処理
				if (reg != null) {
					reg.Close();
				}
			}
			return rslt;
		}

		//レジストリに書き込み:数値用
		private bool registrySet(string regKey, string regType, int regData, ref string emsg) {
			bool rslt = false;
			RegistryKey reg = null;
			try {
				reg = Registry.LocalMachine.CreateSubKey(regKey);

				// An int value is stored as REG_DWORD; errors are handled as in the string
				// overload.
				reg.SetValue(regType, regData);
				rslt = true;

			} catch (Exception ex) {
				emsg = ex.Message;
			} finally {
				//Finally:try~catchの終わりには必ず呼ばれる処理
				if (reg != null) {
					reg.Close();
				}
			}
			return rslt;
		}

		//進捗表示を進める．(doneLimitBarは全体の完了値なので，超えないようにする)
		private int doingBarPlus() {
			// Each call advances one step but the count is held below doneLimitBar, so the bar
			// stops short of full until WorkerInstall_doing reports MAX_PROGRESS_BARCNT. With
			// doneLimitBar 10: the first call gives 1*10000/10 = 1000, the ninth and any later
			// call 9*10000/10 = 9000.
			doingBar += 1;
			if (doingBar >= doneLimitBar) {
				doingBar = doneLimitBar - 1;
			}

			return (doingBar * MAX_PROGRESS_BARCNT) / doneLimitBar;
		}

		//進捗バー更新
		private void WorkerInstall_changed(object sender, ProgressChangedEventArgs e) {
			// ProgressPercentage here carries a value on the 0 to 10000 scale that matches the
			// bar's Maximum, not a percentage.
			ucMiddlewarePage.progressBarInstall.Value = e.ProgressPercentage;
		}

		//進捗バー終了
		private void WorkerInstall_end(object sender, RunWorkerCompletedEventArgs e) {
			// Runs on the UI thread after DoWork returns; the result flag set by the worker
			// chooses between showing the next button and keeping it hidden.
			if (bProgInstallResult) {
				//{ dbgmsg02010	インストール完了 } { dbgmsg02011	インストールが正常に完了しました。OSを再起動してください。SQLServerのインストールが失敗している場合も同様に再起動してください。 }
				doingInformationWrite(Properties.Resources.stpMsg02010, string.Empty, Properties.Resources.stpMsg02011);
				//BtnNext活性化
				Dispatcher.Invoke(new messageDelegate(nextButtonEnable));
			} else {
				//{ dbgmsg02020	インストール失敗 }
				doingInformationWrite(Properties.Resources.stpMsg02020, string.Empty, string.Empty);
				//次ボタンに置き換わるので隠しておく
				Dispatcher.Invoke(new messageDelegate(nextButtonDisable));
			}
		}

		//次ボタンに、インストールに進むが出来るようにする
		private void nextButtonEnable() {
			ucMiddlewarePage.btnNext.Visibility = System.Windows.Visibility.Visible;
			ucMiddlewarePage.btnNext.IsEnabled = true;
		}

		//次ボタンを隠しておく。
		private void nextButtonDisable() {
			ucMiddlewarePage.btnNext.Visibility = System.Windows.Visibility.Hidden;
			ucMiddlewarePage.btnNext.IsEnabled = false;
		}

		#region//インストール進捗情報関連
		//インストール状況
		//自動起動の際のローカルメッセージ出力用
		private void doingInformationWriteMain(string mainTitle, string subTitle, string msg) {
			// Same as the three-argument version but updates the log on the calling thread;
			// AutoInstallStart uses it on the UI thread.
			strAutoInstallMain = mainTitle;
			strAutoInstallSub = subTitle;
			strAutoInstallMessage = msg;
			doingInformationWrite();
		}
		private void doingInformationWrite(string mainTitle, string subTitle, string msg) {
			// Dispatcher.Invoke waits until the UI thread has read the three statics, so each
			// entry is shown before the caller writes the next one.
			strAutoInstallMain = mainTitle;
			strAutoInstallSub = subTitle;
			strAutoInstallMessage = msg;

			//UIスレッドで反映
			Dispatcher.Invoke(new messageDelegate(doingInformationWrite));
		}

		//実際に反映処理実施
		private void doingInformationWrite() {
			// An empty main title clears the log; otherwise a line such as "[Restore]: Registed
			// image Restore --- Restore registed image start." is appended and the view scrolls to
			// the end.
			if (strAutoInstallMain == string.Empty) {
				//初期化必要なとき
				ucMiddlewarePage.tbkDescription.Text = string.Empty;
			} else {

				//for English ver(ver1.1.3)
				//下の「:(コロン)」はJapanese OSでは見れるが、English OSでは見れないので、ここだけ、[]に置き換えた。
				ucMiddlewarePage.tbkDescription.Text += "[" + strAutoInstallMain + "]: " + strAutoInstallSub;
				ucMiddlewarePage.tbkDescription.Text += " --- " + strAutoInstallMessage + Environment.NewLine;

				//末尾までスクロール
				ucMiddlewarePage.tbkDescription.ScrollToEnd();
			}

		}
		#endregion


		//・ PageViewユニット処理ユニット

		//起動時に、Page Controlの初期化ユニット
		//　初期表示なので、第２Tab、第３Tabは非表示
		private void StartPageView() {
			//メインページ
			ucMainPage.Visibility = Visibility.Visible;

			//初期Step表示
			step1DoingDisp();

			// Only the start page is shown at launch; the install and license pages stay hidden
			// until the buttons switch to them.
			ucStartPage.Visibility = Visibility.Visible;
			ucMiddlewarePage.Visibility = Visibility.Hidden;

			ucAsf900EasyLicensePage.Visibility = Visibility.Hidden;

		}

		#region//Step処理

		//最初の実施Stepを表示するユニット
		private void step1DoingDisp() {
			//現在の処理を赤色に
			ucMainPage.borderStep1.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 17, 0));
			// The current step gets the highlight border and fill, and the other two get a light
			// border with gray fill; step2DoingDisp and step3DoingDisp repeat the pattern for
			// their own step.
			ucMainPage.borderStep1.Background = new SolidColorBrush(Color.FromArgb(255, 255, 187, 0));

			//以降の処理は灰色にしておく
			ucMainPage.borderStep2.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 253, 246, 246));
			ucMainPage.borderStep2.Background = new SolidColorBrush(Color.FromArgb(255, 0x80, 0x80, 0x80));

			ucMainPage.borderStep3.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 253, 246, 246));
			ucMainPage.borderStep3.Background = new SolidColorBrush(Color.FromArgb(255, 0x80, 0x80, 0x80));

			//説明表示
			ucMainPage.tbkDescription.Text = Properties.Resources.stpMsg01000;
		}

		//次の処理StepをStepに表示するユニット
		private void step2DoingDisp() {
			//Step1より1つ進んだ処理を赤色に
			ucMainPage.borderStep2.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 17, 0));
			ucMainPage.borderStep2.Background = new SolidColorBrush(Color.FromArgb(255, 255, 187, 0));

			//そのひとつ前の処理は灰色
			ucMainPage.borderStep1.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 253, 246, 246));
			ucMainPage.borderStep1.Background = new SolidColorBrush(Color.FromArgb(255, 0x80, 0x80, 0x80));

			//ひとつ後の処理も灰色
			ucMainPage.borderStep3.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 253, 246, 246));
			ucMainPage.borderStep3.Background = new SolidColorBrush(Color.FromArgb(255, 0x80, 0x80, 0x80));

			//説明表示
			ucMainPage.tbkDescription.Text = Properties.Resources.stpMsg02000;
		}

		//最後の処理StepをStepに表示するユニット
		private void step3DoingDisp() {
			//Step3の処理を赤色に
			ucMainPage.borderStep3.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 17, 0));
			ucMainPage.borderStep3.Background = new SolidColorBrush(Color.FromArgb(255, 255, 187, 0));

			//前の処理は灰色
			ucMainPage.borderStep1.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 253, 246, 246));
			ucMainPage.borderStep1.Background = new SolidColorBrush(Color.FromArgb(255, 0x80, 0x80, 0x80));

			ucMainPage.borderStep2.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 253, 246, 246));
			ucMainPage.borderStep2.Background = new SolidColorBrush(Color.FromArgb(255, 0x80, 0x80, 0x80));

			//説明表示
			ucMainPage.tbkDescription.Text = Properties.Resources.stpMsg03000;
		}
		#endregion


		//インストール(２ページ)目に対して必要な情報を表示
		private void InstallPageView() {
			// The next button is hidden here and shown again only by nextButtonEnable after a
			// successful install.
			ucStartPage.Visibility = Visibility.Hidden;
			ucMiddlewarePage.Visibility = Visibility.Visible;

			ucMiddlewarePage.btnNext.Visibility = System.Windows.Visibility.Hidden;
			ucMiddlewarePage.btnNext.IsEnabled = false;

			ucAsf900EasyLicensePage.Visibility = Visibility.Hidden;
		}


		//ASF900EasyLicensePageView
		private void ASF900EasyLicensePageView() {
			ucStartPage.Visibility = Visibility.Hidden;
			ucMiddlewarePage.Visibility = Visibility.Hidden;

			ucAsf900EasyLicensePage.Visibility = Visibility.Visible;
			// Focus goes to the first registration key box so typing can start at once.
			ucAsf900EasyLicensePage.ucLicenseRegist.txtRegistrationKey1.Focus();

		}

		//インストール開始
		private void ucBtnStep1Next_click(object sender, RoutedEventArgs e) {
			// バックアップパスがバックアップフォルダパスまで指定されていない場合
			if (strBackupDirPath.Length == 0)
			{
				// Both checks keep the user on the start page: a backup folder must first be
				// chosen, and it must then hold img\alarm, which the restore step copies from.
				System.Windows.MessageBox.Show("Plese select backup folder.", Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}
			else
			{
				// 選択されたバックアップ対象にimg\alarmが存在しない場合
				string tmpDir = strBackupDirPath + @"\img\alarm";
				if (Directory.Exists(tmpDir) == false ) { 
					System.Windows.MessageBox.Show("Image backup data is not exist in selected folder.\nPlese select backup folder.", Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Warning);
					return;
				}
			}

			//ベースページの表示切替を実施する
			step2DoingDisp();

			//UCStartPageViewの非表示化をして、UCMiddleInstallPageViewの表示化。
			InstallPageView();

			//インストール開始
			AutoInstallStart();
		}


		//インストール実施ページより次ページを実施するユニット
		private void ucBtnInstallToNext_click(object sender, RoutedEventArgs e) {
			string rsltProcess = string.Empty;

			//ベースページの表示切替を実施する
			step3DoingDisp();

			//ライセンスキーが入っているページだけ
			ASF900EasyLicensePageView();

			//ライセンスキー
			LicenseManagement.Instance.licenseLoadFromDB(strFaceMatchIpAddress, ref rsltProcess);

			// Runs after the license data has been loaded from the database at the FaceMatch
			// address.
			ucAsf900EasyLicensePage.PPSserviceStartCheck();
		}

		#region//SubWindowsユニット

		//-----------------------------------------------
		//    説明：メッセージダイアログ。閉じるまで親は動かせない
		//-----------------------------------------------
		private void waitDispOn(string msg) {

			// ShowDialog blocks until the window closes, so closing has to come from elsewhere;
			// waitDispOffByThread passes waitDispOff to the UI thread for that.
			MessageProc = new ProcessMessageWindow(msg, false, false);
			MessageProc.ShowDialog();
		}

		//-----------------------------------------------
		//    説明：メッセージダイアログを閉じるスレッド呼出し用
		//-----------------------------------------------
		private void waitDispOffByThread() {
			try {
				Dispatcher.Invoke(new messageDelegate(waitDispOff));
			} catch (Exception ex) {
				Console.WriteLine("waitDispOffByThread: " + ex.Message);
			}
		}

		//-----------------------------------------------
		//    説明：メッセージダイアログを閉じます
		//-----------------------------------------------
		private void waitDispOff() {
			try {
				// If MessageProc was never created, the exception is caught and only written to
				// the console.
				MessageProc.Close();
			} catch (Exception ex) {
				Console.WriteLine("waitDispOff: " + ex.Message);
			}
		}

		#endregion
	}
}
