/*
 * Reads a product's per-year install folder from the local-machine registry, builds a Jet OLE DB
 * connection string for a password-protected .MDB file, and declares the native EVC.dll entry
 * points that fill caller-sized buffers with a database name and password.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Dorbebex.Tools;

namespace EspInfo
{
	/// <summary>
	/// インストール情報・DB接続情報
	/// </summary>
	public static class DbInfo
	{
		/// <summary>
		/// 製品の年度ごとのインストール先を取得する
		/// </summary>
		/// <returns>インストール先（取得できない場合はnull）</returns>
		public static string GetInstallPath(string nendo, string productName)
		{
			// The key is HKLM\SOFTWARE\<productName>\<nendo>, for example
			// SOFTWARE\EspVerCheckTest\2024, and a missing key gives null.
			using (RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\" + productName + "\\" + nendo))
			{
				if (key == null)
					return null;
				string path = SRegistry.GetValueStr(key, "InstallPath");
				if (path == "")
					return null;
				return path;
			}
		}
		/// <summary>
		/// ローカルDB（Access）の接続文字列を取得する
		/// </summary>
		public static string GetEspConnectionString(string dbDir, string dbName, string password)
		{
			// dbDir is joined to dbName with no separator, so it must already end with one.
			return "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + dbDir + dbName + ".MDB;Jet OLEDB:Database Password=" + password + ";";
		}
	}
	/// <summary>
	/// ESWX.DLLからDB名・パスワードを読み出すEVC.dllの呼出し
	/// </summary>
	public static class EVC
	{
		[DllImport("EVC.dll", CharSet = CharSet.Ansi)]
		public static extern int GetDbNameEVC(string eswxPath, StringBuilder dbName, uint size);
		[DllImport("EVC.dll", CharSet = CharSet.Ansi)]
		public static extern int GetPassEVC(string eswxPath, StringBuilder pass, uint size);
	}
}
