using System;
using System.IO;

namespace ASF900VersionUp.Utilities.FileUnit {
	/// <summary>
	/// フォルダ操作
	/// </summary>
	public class FileUtility {
		public static FileUtility Instance { get; } = new FileUtility();

		//アプリケーションフォルダの親フォルダ(末尾は区切り文字)
		public string ParentDirectoryGet() {
			string appDir = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
			return Path.GetDirectoryName(appDir) + Path.DirectorySeparatorChar;
		}

		//フォルダ名の変更(移動)。移動元がない、移動先がある場合は false
		public bool DirectoryRename(string src, string dst) {
			try {
				Directory.Move(src, dst);
				return true;
			} catch (Exception ex) {
				Console.WriteLine("DirectoryRename: " + ex.Message);
				return false;
			}
		}
	}
}
